/*
 * Starts play from the title menu: it hides the title and, once the title animation ends, shows
 * either the tutorial or the instructions.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour
{
    public LoopMenuNavigation menuNavigation;

    public void ConfirmSelection()
    {
        // GetInt returns 0 for a missing key, so a player with no saved flag gets the tutorial.
        if (PlayerPrefs.GetInt("TutorialPlayed") == 0)
        {
            MainTitleManager.Instance.HideTitleAndShowTutorial();
            // Each handler removes itself after running, so it reacts to one animation end only.
            MainTitleManager.OnAnimationEnd += ShowTutorial;
        }
        else
        {
            MainTitleManager.Instance.HideTitle();
            MainTitleManager.OnAnimationEnd += ShowInstructions;
        }
        MasterAudio.PlaySoundAndForget("Confirm");
        menuNavigation.StopListenForInputs();
    }

    void ShowTutorial()
    {
        TutorialManager.Instance.StartTutorial();
        MainTitleManager.OnAnimationEnd -= ShowTutorial;
    }

    void ShowInstructions()
    {
        InstructionsManager.Instance.ShowTutorial();
        MainTitleManager.OnAnimationEnd -= ShowInstructions;
    }
}
