/*
 * Collects a player name at start. The text field is selected, and a coroutine lets the gamepad
 * Start button submit and a mouse click reselect the field. A valid submission stores the name in
 * uppercase, plays the hide animation and registers the player by saving a score of 0. HideSignIn
 * then fades the panel out and shows the title.
 */
using UnityEngine;
using System.Collections;

public class SignInManager : MonoBehaviour
{
    public TweenAlpha tweenAlpha;

    public UIPanel uiPanel;
    public UIInput uiInput;
    public UILabel confirmedNameLabel;
    public Animation signInAnimator;

    private bool signInSubmitted = false;

    private static SignInManager _instance;

    public static SignInManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SignInManager)) as SignInManager;
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        uiInput.isSelected = true;
        StartCoroutine("ListenToInput");
    }

    IEnumerator ListenToInput()
    {
        while (true)
        {
            if (Input.GetButtonDown("GamePadStart"))
            {
                SubmitSignInInformation();
            }

            if (Input.GetMouseButtonDown(0))
            {
                uiInput.isSelected = true;
            }

            yield return null;
        }
    }

    public void SubmitSignInInformation()
    {
        // signInSubmitted makes the submission happen at most once, whichever caller triggers it.
        if (!signInSubmitted)
        {
            // Empty input and the exact text PLAYER are rejected, and listening stays active so
            // the player can try again.
            if (uiInput.value != string.Empty && uiInput.value != "PLAYER")
            {
                StopCoroutine("ListenToInput");

                signInSubmitted = true;

                // Stored in uppercase, which is the form HandleCheaters in ScoreoidManager expects
                // on the leaderboard.
                GameManager.playerName = uiInput.value.ToUpper();

                confirmedNameLabel.text = GameManager.playerName;

                MasterAudio.PlaySoundAndForget("Confirm");

                signInAnimator.Play("HideSignIn");

                ScoreoidManager.Instance.SaveScore(0);
            }
        }
    }

    public void HideSignIn()
    {
        tweenAlpha.PlayReverse();

        MainTitleManager.Instance.ShowTitle();
    }

    /// <summary>
    /// Each of these helpers plays one named sound and takes no arguments.
    /// </summary>
    void PlaySwipeLeft()
    {
        MasterAudio.PlaySoundAndForget("SwipeLeft");
    }

    void PlaySwipeRight()
    {
        MasterAudio.PlaySoundAndForget("SwipeRight");
    }

    void PlaySwooshDown()
    {
        MasterAudio.PlaySoundAndForget("SwooshDown");
    }

    void PlayClickSFX()
    {
        MasterAudio.PlaySoundAndForget("NavigationUp");
    }
}
