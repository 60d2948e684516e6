/*
 * Drives the level camera's field of view with three coroutines that are started by name.
 * WarpSpeed snaps to 180 and eases back to 45, QuickWarpSpeed does the same from 80, and SlowWarp
 * eases from 45 toward 180. Each Start method stops the coroutines it names before starting its
 * own, so those do not fight over the shared fov field.
 */
using UnityEngine;
using System.Collections;

public class FOVManager : MonoBehaviour
{
	public Camera levelCamera;
	#region singleton
	static FOVManager _instance;
	public static FOVManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(FOVManager)) as FOVManager;
			}
			return _instance;
		}
	}
	#endregion


	public float fov = 45f;
	public float transitionSpeed = 10f;


	public void StartWarpSpeed()
	{
		StopCoroutine("WarpSpeed");
		StopCoroutine("SlowWarp");
		StartCoroutine("WarpSpeed");
	}


	public IEnumerator WarpSpeed()
	{
		fov = 180f;

		while (true)
		{
			// Each frame closes the fraction deltaTime × transitionSpeed of the gap, which is a
			// sixth at 60 fps with speed 10. The 135-degree gap then drops under 1 after about 27
			// frames, roughly 0.45 s, and fov is snapped to exactly 45.
			fov = Mathf.Lerp(fov, 45f, Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if (fov < 46)
			{
				fov = 45;
				levelCamera.fieldOfView = fov;
				StopCoroutine("WarpSpeed");
			}

			yield return null;
		}
	}


	public void StartQuickWarpSpeed()
	{
		StopCoroutine("QuickWarpSpeed");
		StopCoroutine("WarpSpeed");
		StopCoroutine("SlowWarp");
		StartCoroutine("QuickWarpSpeed");
	}


	public IEnumerator QuickWarpSpeed()
	{
		fov = 80f;

		while (true)
		{
			// From 80, the 35-degree gap falls under 1 after about 20 frames at 60 fps.
			fov = Mathf.Lerp(fov, 45f, Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if (fov < 46)
			{
				fov = 45;
				levelCamera.fieldOfView = fov;
				StopCoroutine("QuickWarpSpeed");
			}

			yield return null;
		}
	}


	public void StartSlowWarp()
	{
		StopCoroutine("SlowWarp");
		StopCoroutine("WarpSpeed");
		StopCoroutine("QuickWarpSpeed");
		StartCoroutine("SlowWarp");
	}


	public IEnumerator SlowWarp()
	{
		fov = 45f;

		while (true)
		{
			fov = Mathf.Lerp(fov, 180f, Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if (fov > 180)
			{
				fov = 180;
				levelCamera.fieldOfView = fov;
				StopCoroutine("SlowWarp");
			}

			yield return null;
		}
	}
}
