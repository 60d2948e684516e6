/*
 * Plays the confirm sound, then asks the assigned manager component to hide its panel by message.
 */
using UnityEngine;

//Script used to leave panels
public class BackButton : MonoBehaviour {
	public MenuNavigation menuNavigation;
	public MonoBehaviour managerScript;

	public void ConfirmSelection() {
        MasterAudio.PlaySoundAndForget("Confirm");
		managerScript.SendMessage("HideThisPanel");
	}
}
