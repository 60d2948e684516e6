/*
 * Confirming this title entry hides the title, opens the settings panel and stops the title menu's
 * input.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    public LoopMenuNavigation menuNavigation;

    public void ConfirmSelection()
    {
        MasterAudio.PlaySoundAndForget("Confirm");
        MainTitleManager.Instance.HideTitle();
        SettingsManager.Instance.ShowSettings();
        menuNavigation.StopListenForInputs();
    }
}
