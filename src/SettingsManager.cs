/*
 * Runs the settings panel. ShowSettings refreshes the tutorial toggle and fades the panel in.
 * ActivateNavigations lets the settings MenuNavigation take input while the panel is visible. An
 * Escape listener run by this component closes the panel and brings the title back.
 */
using UnityEngine;
using System.Collections;

public class SettingsManager : MonoBehaviour
{
    public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);

    /// <summary>
    /// MenuNavigation instances subscribe here and react only when the value passed equals their
    /// own navigationMenu.
    /// </summary>
    public static event NavigationMenuHandler ActivateNavigationMenu;

    public TweenAlpha tweenAlpha;

    public UIPanel uiPanel;

    public MenuNavigation menuNavigation;

    private static SettingsManager _instance;

    public static SettingsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SettingsManager)) as SettingsManager;
            }

            return _instance;
        }
    }

    public void ShowSettings()
    {
        TutorialToggleButton.Instance.CheckIfTutorialWasPlayed();
        tweenAlpha.PlayForward();
    }

    public void HideThisPanel()
    {
        // The fade back runs only if the panel is not already fully transparent.
        if (uiPanel.alpha != 0.0f)
        {
            tweenAlpha.PlayReverse();
        }

        menuNavigation.StopListenForInputs();
        MainTitleManager.Instance.ShowTitle();
        // Also ends this component's own Escape listener, since this method is also how Escape
        // closes the panel.
        StopCoroutine("ListenForInputs");
    }

    public void ActivateNavigations()
    {
        if (uiPanel.alpha != 0.0f)
        {
            ActivateNavigationMenu(NavigationMenu.settingsMenu);
        }
    }

    public void StartListeningForInputs()
    {
        // Polling starts only when the panel is fully opaque.
        if (GetComponent<UIPanel>().alpha == 1.0f)
        {
            StartCoroutine("ListenForInputs");
        }
    }

    IEnumerator ListenForInputs()
    {
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                MasterAudio.PlaySoundAndForget("Confirm");
                HideThisPanel();
            }

            yield return null;
        }
    }
}
