/*
 * Shows and flips the tutorial preference stored under TutorialPlayed. The checkmark is visible
 * when the value is 0, which includes a key that was never saved, and hidden when it is 1.
 * ConfirmSelection flips the stored value and the checkmark together.
 */
using UnityEngine;

public class TutorialToggleButton : MonoBehaviour
{
	public GameObject checkMark;

	#region singleton
	static TutorialToggleButton _instance;
	public static TutorialToggleButton Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TutorialToggleButton)) as TutorialToggleButton;
			}
			return _instance;
		}
	}
	#endregion


	public void CheckIfTutorialWasPlayed()
	{
		if (PlayerPrefs.GetInt("TutorialPlayed") == 1)
		{
			checkMark.SetActive(false);
		}
		if (PlayerPrefs.GetInt("TutorialPlayed") == 0)
		{
			checkMark.SetActive(true);
		}
	}


	public void ConfirmSelection()
	{
		MasterAudio.PlaySoundAndForget("Confirm");

		// Values other than 0 or 1 match neither branch, so only the sound plays.
		if (PlayerPrefs.GetInt("TutorialPlayed") == 1)
		{
			checkMark.SetActive(true);
			PlayerPrefs.SetInt("TutorialPlayed", 0);
		}
		else if (PlayerPrefs.GetInt("TutorialPlayed") == 0)
		{
			checkMark.SetActive(false);
			PlayerPrefs.SetInt("TutorialPlayed", 1);
		}
	}
}
