/*
 * Vertical menu whose highlighted item wraps around by taking selectionID modulo the number of
 * selections. While enabled, it subscribes to the four managers' static ActivateNavigationMenu
 * events and starts its input loop only when the event names its own navigationMenu. Up and down
 * keys or the gamepad axis change selectionID, replay the selection-box animation and relabel it.
 * Confirm keys send "ConfirmSelection" to the selected object, such as LeaderboardButton.
 * StopListenForInputs ends the loop and, 0.4 s later, restores the starting selection.
 */
using UnityEngine;
using System.Collections;

public class LoopMenuNavigation : MonoBehaviour {
    public NavigationMenu navigationMenu;
    public bool listenForInputsOnStart = false;
    int initSelectionID = 0;
    public Animation selectionBoxAnimation;
    public Transform[] selections;
    public Color defaultColor = Color.black;
    public Color highlightColor = Color.white;
    public UILabel selectionLabel;

    /// <summary>
    /// The large start keeps selectionID % selections.Length non-negative as the user steps up,
    /// since C# % of a negative number is negative. With four items, 1000 % 4 is 0 and one step up
    /// gives 999 % 4 = 3, the last item.
    /// </summary>
    public int selectionID = 1000;

    void OnEnable() {
        SubscribeToEvents();
    }

    void OnDisable() {
        UnsubscribeToEvents();
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so OnDisable followed by OnDestroy
    /// is harmless.
    /// </summary>
    void OnDestroy() {
        UnsubscribeToEvents();
    }

    void SubscribeToEvents() {
        // These are static events, so every subscription must be removed when the object is
        // disabled or destroyed, or the event keeps calling into the dead instance.
        MainTitleManager.ActivateNavigationMenu += StartListenForInputs;
        GameOverManager.ActivateNavigationMenu += StartListenForInputs;
        SettingsManager.ActivateNavigationMenu += StartListenForInputs;
        CreditsManager.ActivateNavigationMenu += StartListenForInputs;
    }

    void UnsubscribeToEvents() {
        MainTitleManager.ActivateNavigationMenu -= StartListenForInputs;
        GameOverManager.ActivateNavigationMenu -= StartListenForInputs;
        SettingsManager.ActivateNavigationMenu -= StartListenForInputs;
        CreditsManager.ActivateNavigationMenu -= StartListenForInputs;
    }

    void Start() {
        // Captures the inspector value so ResetSelection can restore it after each confirm.
        initSelectionID = selectionID;

        if(listenForInputsOnStart) {
            StartCoroutine("ListenForInputs");
        }
    }

    void StartListenForInputs(NavigationMenu _navigationMenu) {
        if(navigationMenu == _navigationMenu) {
            StartCoroutine("ListenForInputs");
        }
    }

    public void StopListenForInputs() {
        StopCoroutine("ListenForInputs");
        // Invoke runs ResetSelection 0.4 s later, so the label change is deferred.
        Invoke("ResetSelection", 0.4f);
    }

    void ResetSelection() {
        selectionID = initSelectionID;
        int selection = selectionID % selections.Length;
        selectionLabel.text = selections[selection].name.ToUpper();
    }

    public IEnumerator ListenForInputs() {
        while(true) {
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
               Input.GetKeyDown(KeyCode.S) ||
                GamePadAnalogToDigital.verticalAxisInputValue < -0.1f) {
                selectionID++;
                MasterAudio.PlaySoundAndForget("NavigationDown");
            }

            if(Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetKeyDown(KeyCode.W) ||
                GamePadAnalogToDigital.verticalAxisInputValue > 0.1f) {
                selectionID--;
                MasterAudio.PlaySoundAndForget("NavigationUp");
            }

            // Pressing up and down in the same frame cancels out, yet still replays the box
            // animation and relabels.
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
                Input.GetKeyDown(KeyCode.UpArrow) ||
                Input.GetKeyDown(KeyCode.S) ||
                Input.GetKeyDown(KeyCode.W) ||
                GamePadAnalogToDigital.verticalAxisInputValue < -0.1f ||
                GamePadAnalogToDigital.verticalAxisInputValue > 0.1f) {
                int selection = selectionID % selections.Length;
                // Sampling at time 0 rewinds the box animation so it replays on every move.
                selectionBoxAnimation.gameObject.SampleAnimation(selectionBoxAnimation.clip, 0.0f);
                selectionBoxAnimation.Play();

                selectionLabel.text = selections[selection].name.ToUpper();
            }

            if(Input.GetKeyDown(KeyCode.Return) ||
                Input.GetKeyDown(KeyCode.KeypadEnter) ||
                Input.GetKeyDown(KeyCode.Space) ||
                Input.GetButtonDown("GamePadStart") ||
                Input.GetButtonDown("GamePadJump")) {
                int selection = selectionID % selections.Length;
                // SendMessage calls ConfirmSelection on every component of the selected object
                // that defines it.
                selections[selection].SendMessage("ConfirmSelection");
            }

            yield return null;
        }
    }
}
