/*
 * Runs the game-over screen. ShowGameOver enables the panel, restarts the show clip from its first
 * frame and fills the score, high-score and multiplier labels; HideGameOver plays the hide clip
 * and clears the navigation flag. While input listening runs, a content strip slides between x =
 * -1620 and x = 0. One coroutine reads arrow keys or the gamepad axis and sets the target, and a
 * second eases contentRoot toward it. The static navigation event is raised at most once per
 * showing, and only after both achievement flags in GameManager are clear; the two Check methods
 * consume those flags with a sound and an effect.
 */
using UnityEngine;
using System.Collections;

public class GameOverManager : MonoBehaviour {
    public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
    /// <summary>
    /// Raised with gameOverMenu; every LoopMenuNavigation whose navigationMenu is gameOverMenu then
    /// starts its own input loop.
    /// </summary>
    public static event NavigationMenuHandler ActivateNavigationMenu;

    static GameOverManager _instance = null;
    /// <summary>
    /// Lazy lookup: the first access searches the scene and caches the result, and it stays null if
    /// no GameOverManager exists.
    /// </summary>
    public static GameOverManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(GameOverManager)) as GameOverManager;
            }
            return _instance;
        }
    }

    public UIPanel gameOverPanel;

    public Animation gameOverAnimation;

    public UILabel scoreLabel;
    public UILabel scoreBackgroundLabel;
    public UILabel highScoreLabel;
    public UILabel highScoreBackgroundLabel;
    public UILabel multiplierLabel;

    public Transform contentRoot;
    public Vector3 contentRootTargetPosition;
    public UISprite leftArrow;
    public UISprite rightArrow;

    public Transform multiplierAchievementEffect;
    public Transform multiplierBoxTransform;

    /// <summary>
    /// Guards against raising the navigation event twice during one showing; HideGameOver clears it
    /// for the next showing.
    /// </summary>
    bool menuNavigationsEnabled = false;

    void OnEnable() {
        // Each time the object is enabled, the screen snaps to the hidden clip.
        gameOverAnimation.Play("GameOverHidden");
    }

    /// <summary>
    /// Both achievement flags must be false, so navigation waits until CheckMultiplierAchievement
    /// and CheckHighScoreAchievement have consumed them.
    /// </summary>
    void ActivateNavigations() {
        if(!GameManager.didAchieveHighestMultiplierThisRound &&
            !GameManager.didAchieveHighestScoreThisRound &&
            !menuNavigationsEnabled) {
            menuNavigationsEnabled = true;
            ActivateNavigationMenu(NavigationMenu.gameOverMenu);
        }
    }

    void StartListeningForGameOverScoreMenuInputs() {
        StartCoroutine("ListenForGameOverScoreMenuInputs");
    }

    IEnumerator ListenForGameOverScoreMenuInputs() {
        // Listening assumes the strip starts at the -1620 page. Left input is accepted only there
        // and right input only at 0, so each direction toggles between exactly two positions.
        contentRootTargetPosition = new Vector3(-1620.0f, 0.0f, 0.0f);

        while(true) {
            if((Input.GetKeyDown(KeyCode.LeftArrow) ||
                GamePadAnalogToDigital.horizontalAxisInputValue < -0.1f) &&
                contentRootTargetPosition.x == -1620.0f) {
                contentRootTargetPosition = Vector3.zero;
                leftArrow.alpha = 0.1f;
                rightArrow.alpha = 0.551f;
                // Stopping before starting keeps a single interpolation loop; two loops would both
                // lerp contentRoot every frame.
                StopCoroutine("InterpolateContentPage");
                StartCoroutine("InterpolateContentPage");
                MasterAudio.PlaySoundAndForget("SwipeLeft");
            }
            else if((Input.GetKeyDown(KeyCode.RightArrow) ||
                GamePadAnalogToDigital.horizontalAxisInputValue > 0.1f) &&
                contentRootTargetPosition.x == 0.0f) {
                contentRootTargetPosition = new Vector3(-1620.0f, 0.0f, 0.0f);
                leftArrow.alpha = 0.551f;
                rightArrow.alpha = 0.1f;
                StopCoroutine("InterpolateContentPage");
                StartCoroutine("InterpolateContentPage");
                MasterAudio.PlaySoundAndForget("SwipeRight");
            }

            yield return null;
        }
    }

    void StopListeningForGameOverScoreMenuInputs() {
        StopCoroutine("ListenForGameOverScoreMenuInputs");
    }

    IEnumerator InterpolateContentPage() {
        while(true) {
            // Lerp with t = deltaTime * 10 closes a fixed share of the remaining gap each frame.
            // At 60 fps t is about 0.167, so a 1620 gap shrinks to about 1350 after one frame.
            contentRoot.localPosition = Vector3.Lerp(contentRoot.localPosition, contentRootTargetPosition, Time.deltaTime * 10.0f);

            // Unity's Vector3 == compares with a small tolerance, so the exponential approach
            // eventually counts as arrived and the loop ends.
            if(contentRoot.localPosition == contentRootTargetPosition) {
                StopCoroutine("InterpolateContentPage");
            }

            yield return null;
        }

    }

    public void ShowGameOver() {
        gameOverPanel.enabled = true;
        // Sampling the clip at time 0 resets the pose first, so the clip replays from its start
        // even if a previous showing stopped partway.
        gameOverAnimation.gameObject.SampleAnimation(gameOverAnimation.GetClip("ShowGameOver"), 0.0f);
        gameOverAnimation.Play("ShowGameOver");
        SetScoreLabels(scoreLabel, scoreBackgroundLabel, GameManager.score);
        // PlayerPrefs.GetInt returns 0 when "HighestScore" has never been saved.
        SetScoreLabels(highScoreLabel, highScoreBackgroundLabel, PlayerPrefs.GetInt("HighestScore"));
        multiplierLabel.text = GameManager.multiplier.ToString();
    }

    public void HideGameOver() {
        gameOverAnimation.Play("HideGameOver");
        menuNavigationsEnabled = false;
    }

    /// <summary>
    /// Pads to at least four digits: 7 gives "0007", 42 gives "0042", 12345 gives "12345". A
    /// negative value takes the first branch, so -5 gives "000-5". The background label gets one
    /// '0' per character of the main text.
    /// </summary>
    public void SetScoreLabels(UILabel mainLabel, UILabel backgroundLabel, int value) {
        string scoreString = "0";

        if(value < 10) {
            scoreString = "000" + value.ToString();
        } else if(value < 100) {
            scoreString = "00" + value.ToString();
        } else if(value < 1000) {
            scoreString = "0" + value.ToString();
        } else if(value >= 1000) {
            scoreString = value.ToString();
        }

        mainLabel.text = scoreString;
        backgroundLabel.text = string.Empty;

        for(int i = 0; i < scoreString.Length; i++) {
            backgroundLabel.text += "0";
        }
    }

    void CheckMultiplierAchievement() {
        if(GameManager.didAchieveHighestMultiplierThisRound) {
            // Clearing the flag makes the effect play once and lets ActivateNavigations proceed
            // afterwards.
            GameManager.didAchieveHighestMultiplierThisRound = false;
            MasterAudio.PlaySoundAndForget("Achievement1");

            PathologicalGames.PoolManager.Pools["EffectsPool"].Spawn(multiplierAchievementEffect, multiplierBoxTransform.position, multiplierAchievementEffect.rotation);
        }
    }

    void CheckHighScoreAchievement() {
        if(GameManager.didAchieveHighestScoreThisRound) {
            GameManager.didAchieveHighestScoreThisRound = false;
            MasterAudio.PlaySoundAndForget("Achievement2");
            HighScoreBannerManager.Instance.ShowNewHighScore();
        }
    }
}
