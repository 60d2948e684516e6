/*
 * Runs the menu intro in two stages, as coroutines on one component. First each arrow key, once,
 * dissolves in its matching plane through PlaneDissolver and plays a spin. When all four planes
 * are done, menu input takes over: left, right and down replay spins, and up plays the StartGame
 * state and ends input handling here.
 */
using System.Collections;
using UnityEngine;

//Controls inputs in the menu intro when the player is still calibrating the game
public class PlayerMenuController : MonoBehaviour {
    public bool groundCalibration;
    public bool ceilingCalibration;
    public bool leftCalibration;
    public bool rightCalibration;
    public static bool calibrationsComplete = false;

    public Animator _animator;

    private static PlayerMenuController _instance;
    public static PlayerMenuController Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(PlayerMenuController)) as PlayerMenuController;
            return _instance;
        }
    }

    void Start() {
        StartCoroutine("ControlCalibrationInputs");
    }

    IEnumerator ControlCalibrationInputs() {
        while (true) {
            yield return null; //just check beginning from the next frame onwards
            // The four checks are separate ifs, so several planes can be calibrated in the same
            // frame, and once a flag is set, later presses of that key do nothing in this loop.
            if (!groundCalibration) {
                if (Input.GetKeyDown(KeyCode.DownArrow)) {
                    PlaneDissolver.Instance.StartCoroutine("DissolveInByParts", VelociboxPlane.ground);
                    groundCalibration = true;
                    _animator.Play("SpinDown");
                }
            }

            if (!ceilingCalibration) {
                if (Input.GetKeyDown(KeyCode.UpArrow)) {
                    PlaneDissolver.Instance.StartCoroutine("DissolveInByParts", VelociboxPlane.ceiling);
                    ceilingCalibration = true;
                    _animator.Play("SpinUp");
                }
            }

            if (!leftCalibration) {
                if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                    PlaneDissolver.Instance.StartCoroutine("DissolveInByParts", VelociboxPlane.left);
                    leftCalibration = true;
                    _animator.Play("SpinLeft");
                }
            }

            if (!rightCalibration) {
                if (Input.GetKeyDown(KeyCode.RightArrow)) {
                    PlaneDissolver.Instance.StartCoroutine("DissolveInByParts", VelociboxPlane.right);
                    rightCalibration = true;
                    _animator.Play("SpinRight");
                }
            }

            // The menu loop is started before this loop stops itself by name. The menu loop yields
            // before reading keys, so the key press that finished calibration is not also read as
            // a menu input in that frame.
            if (groundCalibration && ceilingCalibration && leftCalibration && rightCalibration) {
                StartCoroutine("ControlMenuInputs");
                StopCoroutine("ControlCalibrationInputs");
            }
        }
    }

    IEnumerator ControlMenuInputs() {
        // Turns the animator on before any menu spin is played.
        _animator.enabled = true;
        while (true) { //loop that checks for spin inputs
            yield return null; //wait one frame; don't want to check inputs here yet. Avoids redundancies - in this case it's checking inputs at every frame
            // The else-if chain handles at most one key per frame, checked in the order left,
            // right, up, down.
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                _animator.Play("SpinLeft");
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                _animator.Play("SpinRight");
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow)) {
                _animator.Play("StartGame");
                // After up, no coroutine in this component reads input any more.
                StopCoroutine("ControlMenuInputs");
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                _animator.Play("SpinDown");
            }
        }
    }
}
