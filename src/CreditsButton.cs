using UnityEngine;

//Script used in Credits buttons on the menu
public class CreditsButton : MonoBehaviour {
	public LoopMenuNavigation menuNavigation;

	/// <summary>
	/// Hides the title and halts menu navigation while the credits panel is up.
	/// </summary>
	public void ConfirmSelection() {
        MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		CreditsManager.Instance.ShowCredits();
		menuNavigation.StopListenForInputs();
	}
}
