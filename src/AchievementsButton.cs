using UnityEngine;

//Script used in achievements buttons on the menu
public class AchievementsButton : MonoBehaviour {
	public LoopMenuNavigation menuNavigation;

	/// <summary>
	/// Menu navigation stops listening so arrow keys do not move the menu behind the panel.
	/// </summary>
	public void ConfirmSelection() {
        MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		AchievementsManager.Instance.ShowAchievements();
		menuNavigation.StopListenForInputs();
	}
}
