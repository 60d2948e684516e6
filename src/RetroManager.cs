/*
 * Plays a sound and toggles the pixelate and analog TV effects together, using the pixelator's
 * state as the switch, so if the two ever differ the TV effect is forced to match.
 */
using UnityEngine;

public class RetroManager : MonoBehaviour
{
	#region singleton
	static RetroManager _instance;
	public static RetroManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(RetroManager)) as RetroManager;
			}
			return _instance;
		}
	}
	#endregion

	public CC_Pixelate pixelator;
	public CC_AnalogTV analoguer;


	public void ToggleRetro()
	{
		MasterAudio.PlaySoundAndForget("Secret");

		if (pixelator.enabled)
		{
			pixelator.enabled = false;
			analoguer.enabled = false;
		}
		else if (!pixelator.enabled)
		{
			pixelator.enabled = true;
			analoguer.enabled = true;
		}
	}
}
