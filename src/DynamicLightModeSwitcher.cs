/*
 * Chooses per-pixel or per-vertex rendering for four lights based on the plane given by
 * GameManager.currentPlane. On quality levels above 2, a coroutine re-reads the plane every 0.1
 * seconds. It sets the light named after that plane to vertex mode and the other three to pixel
 * mode. On lower levels, all four are set to vertex mode once and never checked again.
 */
using UnityEngine;
using System.Collections;

public class DynamicLightModeSwitcher : MonoBehaviour
{
	public Light topLight,
				 bottomLight,
				 leftLight,
				 rightLight;


	void Start()
	{
		// ignore checking every update if we are on low end to save performance
		if (QualitySettings.GetQualityLevel() > 2)
		{
			StartCoroutine("SwitchLightsContinuously");
		}
		else
		{
			topLight.renderMode = LightRenderMode.ForceVertex;
			bottomLight.renderMode = LightRenderMode.ForceVertex;
			leftLight.renderMode = LightRenderMode.ForceVertex;
			rightLight.renderMode = LightRenderMode.ForceVertex;
		}
	}

	
	IEnumerator SwitchLightsContinuously()
	{
		while (true)
		{
			// Polling at 0.1 seconds rather than every frame means a plane change can take up to
			// that long to show in the lighting.
			yield return new WaitForSeconds(0.1f);

			// Plane values other than the four listed leave every light's mode as it was.
			switch (GameManager.currentPlane)
			{
				// ceiling maps to topLight and ground to bottomLight, so each case turns only the
				// matching light to vertex mode.
				case VelociboxPlane.ceiling:
				topLight.renderMode = LightRenderMode.ForceVertex;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;

				case VelociboxPlane.ground:
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForceVertex;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;

				case VelociboxPlane.left:
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForceVertex;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;

				case VelociboxPlane.right:
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForceVertex;
				break;
			}
		}
	}
}
