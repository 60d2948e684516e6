/*
 * Fades wall planes in by animating their material's _Cutoff value from 1 toward 0 each frame.
 * DissolveInByParts touches only the renderer that matches the given plane, while DissolveInAll
 * writes the same value to all four. Both are public IEnumerators, so callers run them with
 * StartCoroutine. The static Instance finds the scene's component on first access.
 */
using UnityEngine;
using System.Collections;

public class PlaneDissolver : MonoBehaviour
{
	#region singleton
	static PlaneDissolver _instance;
	public static PlaneDissolver Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PlaneDissolver)) as PlaneDissolver;
			}
			return _instance;
		}
	}
	#endregion

	public Renderer groundPlaneRenderer,
					ceilingPlaneRenderer,
					leftPlaneRenderer,
					rightPlaneRenderer;



	public IEnumerator DissolveInByParts(VelociboxPlane _plane)
	{
		float cutOffValue = 1f;

		while (cutOffValue != 0f)
		{
			// Each frame removes 2 × deltaTime of the remaining value, a thirtieth at 60 fps,
			// which leaves about 0.13 after one second and about 0.02 after two.
			cutOffValue = Mathf.Lerp(cutOffValue, 0, Time.deltaTime * 2f);

			// A plane value outside the four cases changes no material, while the loop keeps
			// running.
			switch (_plane)
			{
				case VelociboxPlane.ground:
				groundPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;

				case VelociboxPlane.ceiling:
				ceilingPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;

				case VelociboxPlane.left:
				leftPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;

				case VelociboxPlane.right:
				rightPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;
			}
			
			yield return null;
		}
	}

	public IEnumerator DissolveInAll()
	{
		float cutOffValue = 1f;

		while (cutOffValue != 0f)
		{
			cutOffValue = Mathf.Lerp(cutOffValue, 0, Time.deltaTime * 2f);

			groundPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			ceilingPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			leftPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			rightPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);

			yield return null;
		}
	}
}
