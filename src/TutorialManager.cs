/*
 * Runs the tutorial as a chain of steps driven by pickups. StartTutorial resets state and starts
 * the player, and StartStepOneTutorial allows only flips. Each pickup then calls FeedbackTutorial,
 * which advances the block sets, prompts and control gates when tutorialProgressPoints reaches a
 * set count, and finally hands off to a normal run. Timed steps are scheduled with Invoke.
 */
using UnityEngine;
using Thinksquirrel.Utilities;

public class TutorialManager : MonoBehaviour
{
    public GameObject stepOneInstruction,
        stepTwoInstruction,
        stepThreeInstruction,
        stepFourInstruction,
        stepFiveInstruction;

    public UILabel tutorialPromptLabel;
    public Animation tutorialPromptAnimator;

    public Transform step1BlockSet1, step1BlockSet2;
    public Transform step2BlockSet1;
    public Transform step3BlockSet1;
    public Transform step4BlockSet1;
    /// <summary>
    /// Incremented by PlayerBlockCollider on each TutorialBlocks hit, and reset in StartTutorial.
    /// It decides which final message is shown.
    /// </summary>
    public static int playerFails = 0;
    /// <summary>
    /// Incremented once per ordinary multiplier pickup, and reset to 0 when step one starts.
    /// </summary>
    public static int tutorialProgressPoints;
    bool listenForPlayerFeedback;
    public string[] finalMessages;

    public UILabel finalMessageLabel;

    private static TutorialManager _instance;

    public static TutorialManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;

            return _instance;
        }
    }

    /// <summary>
    /// Clears the fail count and the game variables, marks the player as in the tutorial, and then
    /// starts the player with CubeSlam.
    /// </summary>
    public void StartTutorial()
    {
        playerFails = 0;
        GameManager.Instance.InitializeGameVariables();
        FishEyeController.Instance.InterpolateFishEye(true);
        HudManager.Instance.HideAllPanels();
        PlayerStateManager.inTutorial = true;
        PlayerStateManager.Instance.CubeSlam();
    }

    public void StartStepOneTutorial()
    {
        PlaneDissolver.Instance.StopAllCoroutines();
        PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
        FishEyeController.Instance.InterpolateFishEye(false);
        CameraShake.ShakeAll();
        LevelManager.Instance.SetSpeedsBasedOnMultiplierLevel(0);
        PlayerBlockInteractionModel.Instance.InstantiateHeatWave();
        tutorialProgressPoints = 0;
        GameManager.pointScoringEnabled = false;
        GameManager.meterScoringEnabled = false;

        // All three controls are cleared and then only flips are turned back on, so step one
        // allows flipping alone.
        PlayerController.flipEnabled = false;
        PlayerController.translateEnabled = false;
        PlayerController.wallrideEnabled = false;
        listenForPlayerFeedback = true;
        PlayerController.flipEnabled = true;

        BlockPatternManager.Instance.testBlock = step1BlockSet1;
        BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);

        tutorialPromptLabel.text = "INITIALIZATION";
        tutorialPromptAnimator.Play();

        // Invoke delays follow Time.timeScale, so a slow-motion pickup lengthens these waits.
        Invoke("EnableStepOneInstructions", 1f);
    }


    public void FeedbackTutorial()
    {
        if (listenForPlayerFeedback)
        {
            // Counts that have no case, such as 4 or 5, change nothing. The step-one sets
            // alternate on 1 and 2, and steps end at 3, 6, 9 and 13 pickups.
            switch (tutorialProgressPoints)
            {
                case 1:
                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    BlockPatternManager.Instance.testBlock = step1BlockSet2;
                    BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
                    break;

                case 2:
                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    BlockPatternManager.Instance.testBlock = step1BlockSet1;
                    BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
                    break;

                case 3:
                    PlaneDissolver.Instance.StopAllCoroutines();
                    PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
                    stepOneInstruction.SetActive(false);
                    tutorialPromptLabel.text = "EXCELLENT";
                    tutorialPromptAnimator.Play();
                    MasterAudio.PlaySoundAndForget("Achievement1");
                    Invoke("EnableStepTwoInstructions", 1f);

                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    BlockPatternManager.Instance.testBlock = step2BlockSet1;
                    BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);

                    // Translation and wall-ride open only now, after three pickups that used flips
                    // alone.
                    PlayerController.translateEnabled = true;
                    PlayerController.wallrideEnabled = true;
                    break;

                case 6:
                    PlaneDissolver.Instance.StopAllCoroutines();
                    PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
                    stepTwoInstruction.SetActive(false);
                    tutorialPromptLabel.text = "EXCELLENT";
                    tutorialPromptAnimator.Play();
                    MasterAudio.PlaySoundAndForget("Achievement1");
                    Invoke("EnableStepThreeInstructions", 1f);

                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    BlockPatternManager.Instance.testBlock = step3BlockSet1;
                    BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
                    break;

                case 9:
                    PlaneDissolver.Instance.StopAllCoroutines();
                    PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
                    stepThreeInstruction.SetActive(false);
                    tutorialPromptLabel.text = "EXCELLENT";
                    tutorialPromptAnimator.Play();
                    MasterAudio.PlaySoundAndForget("Achievement1");
                    Invoke("EnableStepFourInstructions", 1f);

                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    BlockPatternManager.Instance.testBlock = step4BlockSet1;
                    BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);

                    HudManager.Instance.ShowGameHudPanel();
                    // Resets the multiplier to 0 and turns on meter scoring for the last step,
                    // while point scoring stays off until SpawnVelocibox.
                    GameManager.multiplier = 0;
                    GameManager.meterScoringEnabled = true;
                    break;

                case 13:
                    PlaneDissolver.Instance.StopAllCoroutines();
                    PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
                    // Ends the tutorial run the same way as a death: the death event fires and the
                    // controls turn off.
                    PlayerBlockInteractionModel.Instance.StopPlayerRun();
                    LevelManager.Instance.SetMenuSpeed();
                    FOVManager.Instance.StartWarpSpeed();
                    FishEyeController.Instance.InterpolateFishEye(true);

                    GameManager.currentPlane = VelociboxPlane.ground;
                    stepFourInstruction.SetActive(false);
                    Invoke("EnvironmentInitializePrompt", 1f);

                    SetFinalMessage();

                    // Timeline from this point: the "environment initialized" prompt at 1 s, step
                    // five shown from 2 s to 6 s, and the real run starting at 6 s.
                    Invoke("EnableStepFiveInstructions", 2f);
                    Invoke("DisableStepFiveInstructions", 6f);

                    BlockPatternManager.Instance.DespawnAllBlockPatterns();
                    // Cleared so that later spawns no longer use a tutorial block set.
                    BlockPatternManager.Instance.testBlock = null;

                    Invoke("SpawnVelocibox", 6f);
                    break;
            }
        }
    }

    /// <summary>
    /// Records in PlayerPrefs that the tutorial has been played, turns point scoring back on,
    /// clears the tutorial flag, and restarts the player through CubeSlam.
    /// </summary>
    void SpawnVelocibox()
    {
        PlayerPrefs.SetInt("TutorialPlayed", 1);
       
        GameManager.pointScoringEnabled = true;
        PlayerStateManager.inTutorial = false;
        PlayerStateManager.Instance.CubeSlam();
    }

    void EnableStepOneInstructions()
    {
        stepOneInstruction.SetActive(true);
    }

    void EnableStepTwoInstructions()
    {
        stepTwoInstruction.SetActive(true);
    }

    void EnableStepThreeInstructions()
    {
        stepThreeInstruction.SetActive(true);
    }

    void EnableStepFourInstructions()
    {
        stepFourInstruction.SetActive(true);
    }

    void EnableStepFiveInstructions()
    {
        stepFiveInstruction.SetActive(true);
    }

    void DisableStepFiveInstructions()
    {
        stepFiveInstruction.SetActive(false);
    }

    void EnvironmentInitializePrompt()
    {
        tutorialPromptLabel.text = "ENVIRONMENT INITIALIZED";
        tutorialPromptAnimator.Play();
        MasterAudio.PlaySoundAndForget("Achievement2");
    }

    void SetFinalMessage()
    {
        // Zero fails selects finalMessages[0], and any fail selects finalMessages[1]. The array
        // therefore needs at least two entries.
        if(playerFails == 0)
        {
            finalMessageLabel.text = finalMessages[0];
        }
            
        else
            finalMessageLabel.text = finalMessages[1];
    }
}
