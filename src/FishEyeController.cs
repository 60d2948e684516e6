/*
 * Eases the fisheye effect's horizontal strength between 3 (distorted) and -0.2 (normal).
 * InterpolateFishEye starts one of two endless coroutines, and each of them stops the other first.
 * The running coroutine then keeps moving strengthX toward its own target every frame.
 */
using UnityEngine;
using System.Collections;

public class FishEyeController : MonoBehaviour
{
	public Fisheye fisheye;

	#region singleton
	static FishEyeController _instance;
	public static FishEyeController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(FishEyeController)) as FishEyeController;
			}
			return _instance;
		}
	}
	#endregion


	public void InterpolateFishEye(bool isDistorted)
	{
		if (isDistorted)
		{
			StartCoroutine("DistortFishEye");
		}
		else if (!isDistorted)
		{
			StartCoroutine("NormalizeFishEye");
		}
	}


	IEnumerator DistortFishEye()
	{
		StopCoroutine("NormalizeFishEye");
		while (true)
		{
			if (fisheye.strengthX < 3)
			{
				// Closing 5 × deltaTime of the gap per frame, about a twelfth at 60 fps, leaves
				// under 1% of the gap after one second.
				fisheye.strengthX = Mathf.Lerp(fisheye.strengthX, 3, Time.deltaTime * 5);
			}
			else
			{
				fisheye.strengthX = 3;
			}

			yield return null;
		}
	}


	IEnumerator NormalizeFishEye()
	{
		StopCoroutine("DistortFishEye");
		while (true)
		{
			if (fisheye.strengthX > -0.2)
			{
				fisheye.strengthX = Mathf.Lerp(fisheye.strengthX, -0.2f, Time.deltaTime * 5);
			}
			else
			{
				fisheye.strengthX = -0.2f;
			}

			yield return null;
		}
	}
}
