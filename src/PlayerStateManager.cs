/*
 * Switches the player between animation and direct control, and starts a run outside the tutorial.
 * Enabling the three player components together hands control to them. The static inTutorial flag
 * decides whether voice lines play and whether GameManager and the high score display are started.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour {
    public bool instantStart;
    /// <summary>
    /// Static so other scripts can read it without the instance; it starts false.
    /// </summary>
    public static bool inTutorial = false;

    public PlayerMovementModel playerMovementModel;
    public PlayerController playerController;
    public PlayerBlockInteractionModel playerBlockInteractionModel;
    public Animator _animator;

    private static PlayerStateManager _instance;

    void Update() {

    }

    public static PlayerStateManager Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(PlayerStateManager)) as PlayerStateManager;
            return _instance;
        }
    }

    public void CubeSlam() {
        if (!inTutorial) {
            MasterAudio.PlaySoundAndForget("Level 1");
        }
        _animator.Play("CubeSlam");
    }

    /// <summary>
    /// Both branches enable the controls; only a start outside the tutorial also calls
    /// GameManager.StartGame and shows the high score.
    /// </summary>
    public void StartGame() {
        if (inTutorial) {
            EnablePlayerControls();
        }
        else {
            EnablePlayerControls();
            GameManager.Instance.StartGame();
            ScoreToBeatManager.Instance.GetAndShowHighscore();
        }
    }

    /// <summary>
    /// Enabling PlayerMovementModel runs its OnEnable, which puts the current plane back to ground.
    /// </summary>
    public void EnablePlayerControls() {
        playerMovementModel.enabled = true;
        playerController.enabled = true;
        playerBlockInteractionModel.enabled = true;
    }

    public void DisablePlayerControls() {
        playerMovementModel.enabled = false;
        playerController.enabled = false;
        playerBlockInteractionModel.enabled = false;
    }

    public void ToggleAnimator() {
        _animator.enabled = !_animator.enabled;
    }

    public void StartTutorial() {
        if (inTutorial) {
            TutorialManager.Instance.StartStepOneTutorial();
        }
    }

    void PlayChargeSFX() {
        MasterAudio.PlaySoundAndForget("Charge");
    }

    void PlayCubeSlam() {
        MasterAudio.PlaySoundAndForget("CubeSlam");
    }
}
