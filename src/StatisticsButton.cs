/*
 * Confirming this title entry hides the title, opens the statistics screen and stops the title
 * menu's input.
 */
using UnityEngine;

public class StatisticsButton : MonoBehaviour
{
    public LoopMenuNavigation menuNavigation;

    public void ConfirmSelection()
    {
        MasterAudio.PlaySoundAndForget("Confirm");
        MainTitleManager.Instance.HideTitle();
        StatisticsManager.Instance.ShowStatistics();
        menuNavigation.StopListenForInputs();
    }
}
