/*
 * Turns the noise and dust image effects on or off together through SetNoiseEffect; Instance finds
 * the scene's component on first access and caches it.
 */
using UnityEngine;

public class UINoiseManager : MonoBehaviour
{
	public NoiseAndGrain noise,
						 dust;

	#region singleton
	static UINoiseManager _instance;
	public static UINoiseManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UINoiseManager)) as UINoiseManager;
			}
			return _instance;
		}
	}
	#endregion


	public void SetNoiseEffect(bool isEnabled)
	{
		noise.enabled = isEnabled;
		dust.enabled = isEnabled;
	}
}
