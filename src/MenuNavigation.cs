/*
 * Drives a vertical menu from keyboard or gamepad. A coroutine polls input every frame and moves
 * selectionID up or down. It then places the selection box over the chosen entry, recolours the
 * labels, and sends ConfirmSelection to the chosen entry's GameObject when a confirm key is
 * pressed. Listening begins in Start when listenForInputsOnStart is set, or when one of four
 * managers raises ActivateNavigationMenu with a value equal to this component's navigationMenu.
 * StopListenForInputs ends the polling and, 0.4 seconds later, moves the highlight back to the
 * starting entry.
 */
using UnityEngine;
using System.Collections;

public class MenuNavigation : MonoBehaviour
{
    public NavigationMenu navigationMenu;

    public bool listenForInputsOnStart;

    public Transform selectionBoxTransform;

    public Animation selectionBoxAnimation;

    /// <summary>
    /// Entries in display order; selectionID modulo their count picks one, and each needs a
    /// UILabel, since labels is filled from them in the same order.
    /// </summary>
    public Transform[] selections;

    public Color defaultColor = Color.black;
    public Color highlightColor = Color.white;

    public GameObject[] buttons;

    UILabel[] labels;

    /// <summary>
    /// Starting value of the highlight, kept large so up-presses leave it positive and the modulo
    /// stays a valid index. With three selections, 1000 % 3 = 1 highlights the second entry, one
    /// down-press gives 1001 % 3 = 2, and one up-press gives 999 % 3 = 0.
    /// </summary>
    public int selectionID = 1000;

    private int initSelectionID;

    /// <summary>
    /// The selection box sits this far above each entry's local position.
    /// </summary>
    float OffsetY = 5f;

    void OnEnable()
    {
        SubscribeToEvents();
    }

    void OnDisable()
    {
        UnsubscribeToEvents();
    }

    void OnDestroy()
    {
        // Removing a handler that is not subscribed does nothing, so calling this after OnDisable
        // is harmless.
        UnsubscribeToEvents();
    }

    void SubscribeToEvents()
    {
        // All four events call the same handler; the navigationMenu comparison there decides which
        // instance reacts.
        MainTitleManager.ActivateNavigationMenu += StartListenForInputs;
        GameOverManager.ActivateNavigationMenu += StartListenForInputs;
        SettingsManager.ActivateNavigationMenu += StartListenForInputs;
        CreditsManager.ActivateNavigationMenu += StartListenForInputs;
    }

    void UnsubscribeToEvents()
    {
        MainTitleManager.ActivateNavigationMenu -= StartListenForInputs;
        GameOverManager.ActivateNavigationMenu -= StartListenForInputs;
        SettingsManager.ActivateNavigationMenu -= StartListenForInputs;
        CreditsManager.ActivateNavigationMenu -= StartListenForInputs;
    }

    // Use this for initialization
    void Start()
    {
        // Recorded before any input so ResetSelection can return to it.
        initSelectionID = selectionID;

        GetSelectionComponents();

        if (listenForInputsOnStart)
        {
            StartCoroutine("ListenForInputs");
        }
    }

    void GetSelectionComponents()
    {
        labels = new UILabel[selections.Length];

        for (int i = 0; i < selections.Length; i++)
        {
            labels[i] = selections[i].GetComponent<UILabel>();
        }
    }

    void EnableButtons()
    {
        if (buttons.Length > 0)
        {
            foreach (GameObject button in buttons)
            {
                button.SetActive(true);
            }
        }
    }

    void StartListenForInputs(NavigationMenu _navigationMenu)
    {
        // Only the menu whose navigationMenu equals the raised value starts polling.
        if (navigationMenu == _navigationMenu)
        {
            StartCoroutine("ListenForInputs");
        }
    }

    public void StopListenForInputs()
    {
        // Stopping by name ends every ListenForInputs started by name on this component; the reset
        // is queued through Invoke and runs 0.4 seconds later.
        StopCoroutine("ListenForInputs");
        Invoke("ResetSelection", 0.4f);
    }

    void ResetSelection()
    {
        selectionID = initSelectionID;

        int selection = selectionID % selections.Length;
        Vector3 newPosition = selections[selection].localPosition;
        newPosition.y += OffsetY;
        selectionBoxTransform.localPosition = newPosition;

        foreach (UILabel label in labels)
        {
            label.color = defaultColor;

            // The label named BackButton gets its own fixed colour instead of defaultColor; the
            // chosen entry is still painted highlightColor after the loop.
            if (label.name == "BackButton")
            {
                label.color = new Color(0.19f, 0.22f, 0.29f, 1.0f);
            }
        }

        labels[selection].color = highlightColor;
    }

    public IEnumerator ListenForInputs()
    {
        // Buttons are activated every time listening starts, not only the first time.
        EnableButtons();

        while (true)
        {
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || GamePadAnalogToDigital.verticalAxisInputValue < -0.1f)
            {
                selectionID++;

                MasterAudio.PlaySoundAndForget("NavigationDown");
            }
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                selectionID--;

                MasterAudio.PlaySoundAndForget("NavigationUp");
            }

            // Repeats the two movement tests so the box and labels change only on frames where a
            // move happened.
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.W) ||
                GamePadAnalogToDigital.verticalAxisInputValue < -0.1f || GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                int selection = selectionID % selections.Length;
                Vector3 newPosition = selections[selection].localPosition;
                newPosition.y += OffsetY;
                selectionBoxTransform.localPosition = newPosition;

                // Sampling the clip at time zero rewinds it, so the animation restarts from its
                // first frame on every move.
                selectionBoxAnimation.gameObject.SampleAnimation(selectionBoxAnimation.clip, 0.0f);
                selectionBoxAnimation.Play();

                foreach (UILabel label in labels)
                {
                    label.color = defaultColor;

                    if (label.name == "BackButton")
                    {
                        label.color = new Color(0.19f, 0.22f, 0.29f, 1.0f);
                    }
                }

                labels[selection].color = highlightColor;
            }

            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump"))
            {
                int selection = selectionID % selections.Length;

                // SendMessage calls ConfirmSelection on every component of that entry's
                // GameObject; button classes such as QuitButton provide it.
                selections[selection].SendMessage("ConfirmSelection");
            }

            // Yielding null resumes the loop on the next frame, and GetKeyDown reports each key
            // press on one frame only.
            yield return null;
        }
    }
}
