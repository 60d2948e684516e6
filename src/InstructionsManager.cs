/*
 * Controls the tutorial overlay. OnEnable snaps it to the hidden clip, and ShowTutorial rewinds
 * the default clip and plays the show clip. StartListeningForInputs runs a loop that waits for
 * Enter, a left click or a gamepad start/jump press, then plays the hide-and-start clip and ends
 * itself. The remaining methods start the player's cube slam (turning off the UI noise effect) and
 * play swoosh sounds.
 */
using UnityEngine;
using System.Collections;

public class InstructionsManager : MonoBehaviour {
    static InstructionsManager _instance = null;
    public static InstructionsManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(InstructionsManager)) as InstructionsManager;
            }
            return _instance;
        }
    }

    public Animation instructionsAnimator;

    void OnEnable() {
        instructionsAnimator.Play("TutorialHidden");
    }

    public void ShowTutorial() {
        // Samples the Animation's default clip rather than "ShowTutorial" to reset the pose to
        // time 0 before playing.
        gameObject.SampleAnimation(instructionsAnimator.clip, 0.0f);
        instructionsAnimator.Play("ShowTutorial");
    }

    void StartListeningForInputs() {
        StartCoroutine("ListenForInputs");
    }

    IEnumerator ListenForInputs() {
        while(true) {
            if(Input.GetKeyDown(KeyCode.Return) ||
                Input.GetKeyDown(KeyCode.KeypadEnter) ||
                Input.GetMouseButtonDown(0) ||
                Input.GetButtonDown("GamePadStart") ||
                Input.GetButtonDown("GamePadJump")) {
                instructionsAnimator.Play("HideTutorialAndStartGame");
                // Stopping itself by name ends the loop at its next yield, so a second press
                // cannot replay the hide clip or sound.
                StopCoroutine("ListenForInputs");
                MasterAudio.PlaySoundAndForget("Replay");
            }

            yield return null;
        }
    }

    void StartPlayerCubeSlam() {
        PlayerStateManager.Instance.CubeSlam();
        UINoiseManager.Instance.SetNoiseEffect(false);
    }

    void PlaySwooshUp() {
        MasterAudio.PlaySoundAndForget("SwooshUp");
    }

    void PlaySwooshDown() {
        MasterAudio.PlaySoundAndForget("SwooshDown");
    }
}
