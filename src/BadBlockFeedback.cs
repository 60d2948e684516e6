/*
 * Gives failure feedback: FeedbackFailure restarts a coroutine that sweeps the pixelation effect
 * from coarse back to fine, shakes all cameras and plays a sound. The static Instance finds the
 * scene's component on first access and caches it.
 */
using UnityEngine;
using System.Collections;
using Thinksquirrel.Utilities;

public class BadBlockFeedback : MonoBehaviour
{
	#region singleton
	static BadBlockFeedback _instance;
	public static BadBlockFeedback Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(BadBlockFeedback)) as BadBlockFeedback;
			}
			return _instance;
		}
	}
	#endregion

	public CC_Pixelate pixellator;


	public void FeedbackFailure()
	{
		// Stopping first keeps repeated failures from running two sweeps on the same pixellator at
		// once.
		StopCoroutine("TweenPixellation");
		StartCoroutine("TweenPixellation");
		CameraShake.ShakeAll();
		MasterAudio.PlaySoundAndForget("BadBlock");
	}


	IEnumerator TweenPixellation()
	{
		pixellator.scale = 100;
		pixellator.enabled = true;

		while (true)
		{
			// At 500 per second from a start of 100, the scale passes 1023 after about 1.85
			// seconds, and the effect is then switched off.
			pixellator.scale = Mathf.MoveTowards(pixellator.scale, 1024, Time.deltaTime * 500);

			if (pixellator.scale > 1023)
			{
				pixellator.enabled = false;
				StopCoroutine("TweenPixellation");
			}

			yield return null;
		}
	}
}
