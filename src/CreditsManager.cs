/*
 * Fades the credits panel in and out with a TweenAlpha and, while the panel is fully visible,
 * watches each frame for a close key. Hiding fades out only a panel that is not already
 * transparent, brings the title back and stops the watcher by name.
 */
using UnityEngine;
using System.Collections;

//Controls inputs and actions pertaining to the credits panel
public class CreditsManager : MonoBehaviour {
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;

	private static CreditsManager _instance;
	public static CreditsManager Instance {
		get {
			if(_instance == null)
				_instance = FindObjectOfType(typeof(CreditsManager)) as CreditsManager;
			return _instance;
		}
	}

	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
	public static event NavigationMenuHandler ActivateNavigationMenu;

	public void ShowCredits() {
		tweenAlpha.PlayForward();
	}

	public void HideThisPanel() {
		if (uiPanel.alpha != 0) {
			tweenAlpha.PlayReverse();
		}
		MainTitleManager.Instance.ShowTitle();
		StopCoroutine("ListenForInputs");
	}

	public void StartListeningForInputs() {
		// Listening starts only when the panel alpha is exactly 1, so a call made part way through
		// the fade starts nothing.
		if (GetComponent<UIPanel>().alpha == 1) {
			StartCoroutine("ListenForInputs");
		}
	}

	IEnumerator ListenForInputs() { //Exit with the following Keys: Esc, KeypadEnter, enter, Start or Jump
		while (true) {
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump")) {
                MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
			}
			yield return null;
		}
	}
}
