/*
 * Drives the title screen's show and hide clips and exposes two static events. ActivateNavigations
 * raises ActivateNavigationMenu with mainMenu, and TriggerEndOfAnimation raises OnAnimationEnd
 * only when it has subscribers. The remaining methods play sounds; the Velocibox sound plays at
 * most once per component because a public flag is set on first play.
 */
using UnityEngine;

public class MainTitleManager : MonoBehaviour {
    public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
    public static event NavigationMenuHandler ActivateNavigationMenu;

    public delegate void TitleAnimationHandler();
    public static event TitleAnimationHandler OnAnimationEnd;

    static MainTitleManager _instance = null;
    public static MainTitleManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(MainTitleManager)) as MainTitleManager;
            }
            return _instance;
        }
    }

    public Animation mainTitleAnimator;
    public GameObject mainTitleRoot;
    public bool velociboxTitleSFXPlayed = false;

    public void HideTitle() {
        mainTitleAnimator.Play("HideTitleScreen");
    }

    public void ShowTitle() {
        // Sampling the show clip at time 0 resets the title to its first frame before the clip
        // plays.
        gameObject.SampleAnimation(mainTitleAnimator.GetClip("ShowTitleScreen"), 0.0f);
        mainTitleAnimator.Play("ShowTitleScreen");
    }

    public void HideTitleAndShowTutorial() {
        mainTitleAnimator.Play("HideTitleScreenAndShowTutorial");
    }

    public void TriggerEndOfAnimation() {
        if(OnAnimationEnd != null) {
            OnAnimationEnd();
        }
    }

    public void ActivateNavigations() {
        ActivateNavigationMenu(NavigationMenu.mainMenu);
    }

    void PlayClickSFX() {
        MasterAudio.PlaySoundAndForget("Click");
    }

    void PlayVelociboxSFXOnce() {
        if(!velociboxTitleSFXPlayed) {
            velociboxTitleSFXPlayed = true;
            MasterAudio.PlaySoundAndForget("Velocibox");
        }
    }
}
