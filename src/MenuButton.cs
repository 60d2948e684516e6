/*
 * On confirm, hides the game-over screen, shows the title, plays a sound and stops the linked menu
 * navigation from listening for input.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
    public MenuNavigation menuNavigation;

    public void ConfirmSelection() {
        GameOverManager.Instance.HideGameOver();
        MainTitleManager.Instance.ShowTitle();

        MasterAudio.PlaySoundAndForget("Confirm");

        menuNavigation.StopListenForInputs();
    }
}
