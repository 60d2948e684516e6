using UnityEngine;
using System.Collections;

//Controls inputs and actions pertaining to the achievements panel
public class AchievementsManager : MonoBehaviour {
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public Animation gridAnimation;

	public Color achievementOnColor;
	public Color achievementOffColor;
	public Color achievementTextOffColor;

	private static AchievementsManager _instance;
	public static AchievementsManager Instance {
		get {
			if(_instance == null)
				_instance = FindObjectOfType(typeof(AchievementsManager)) as AchievementsManager;
			return _instance;
		}
	}

	public UI2DSprite[] achievementSprites;
	public UILabel[] achievementLabels;

	public void ShowAchievements() {
		InitializeAchievementColours();
		tweenAlpha.PlayForward();
		gameObject.SampleAnimation(gridAnimation.GetClip("ShowAchievements") , 0f); //animate any animation that might eventually be there at time 0
		gridAnimation.Play("ShowAchievements");
	}

	public void HideThisPanel() {
		// Reverses only when the panel is visible, so hiding twice does not replay the fade.
		if (uiPanel.alpha != 0) {
			tweenAlpha.PlayReverse();	
		}
		MainTitleManager.Instance.ShowTitle();
		StopCoroutine("ListenForInputs");
	}

	public void InitializeAchievementColours() {
		// Reads keys Achievement1 to Achievement9 into array slots 0 to 8; both arrays need at
		// least nine entries. A missing key reads as 0, shown as locked.
		for (int i = 1 ; i < 10; ++i) { //sets the achievement images as gray if the player has not achieved it (by reading playerprefs)
			if (PlayerPrefs.GetInt("Achievement" + i.ToString()) == 1) {
				achievementSprites[i-1].color = achievementOnColor;
				achievementLabels[i-1].color = Color.white;
			}
			else {
				achievementSprites[i-1].color = achievementOffColor;
				achievementLabels[i-1].color = achievementTextOffColor;
			}
		}
	}

	public void StartListeningForInputs() {
		// Only listens once the fade-in is complete at alpha 1.
		if (GetComponent<UIPanel>().alpha == 1) {
			StartCoroutine("ListenForInputs");
		}
	}

	IEnumerator ListenForInputs() { //Exit with the following Keys: Esc, KeypadEnter, enter, Start or Jump
		while (true) {
			// The check runs before the yield, so a key still down on the first frame closes the
			// panel at once.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump")) {
                MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
			}
			yield return null;
		}
	}

	void PlayClickSFX() {
		MasterAudio.PlaySoundAndForget("Click");
	}
}
