/*
 * Shows a statistics panel filled from PlayerPrefs and closes it on a confirm or back input.
 * ShowStatistics refreshes the labels and fades the panel in. StartListeningForInputs starts the
 * input coroutine only once the panel's alpha is exactly 1. That coroutine then hides the panel,
 * shows the main title and stops itself. HideThisPanel and ActivateNavigations act only while the
 * panel is at least partly visible.
 */
using UnityEngine;
using System.Collections;
using System;

public class StatisticsManager : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public MenuNavigation menuNavigation;

	public UILabel highscoreLabel,
				   topMultiplierLabel,
				   totalPlaytimeLabel,
				   totalSessionsLabel,
				   averageSessionLabel,
				   cubesCollectedLabel;

	#region singleton
	static StatisticsManager _instance;
	public static StatisticsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager;
			}
			return _instance;
		}
	}
	#endregion


	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
	public static event NavigationMenuHandler ActivateNavigationMenu;


	public void ShowStatistics()
	{
		UpdateStatistics();
		tweenAlpha.PlayForward();
	}


	public void HideThisPanel()
	{
		if (uiPanel.alpha != 0)
		{
			tweenAlpha.PlayReverse();
		}
	}


	public void ActivateNavigations()
	{
		if (uiPanel.alpha != 0)
		{
			ActivateNavigationMenu(NavigationMenu.settingsMenu);
		}
	}


	public void StartListeningForInputs()
	{
		// Reads the UIPanel on this object rather than the uiPanel field.
		if (GetComponent<UIPanel>().alpha == 1)
		{
			StartCoroutine("ListenForInputs");
		}
	}


	IEnumerator ListenForInputs()
	{
		while (true)
		{
			if (Input.GetKeyDown(KeyCode.Return)
				|| Input.GetKeyDown(KeyCode.KeypadEnter)
				|| Input.GetKeyDown(KeyCode.Escape)
				|| Input.GetButtonDown("GamePadStart")
				|| Input.GetButtonDown("GamePadJump"))
			{
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
				MainTitleManager.Instance.ShowTitle();
				StopCoroutine("ListenForInputs");
			}

			yield return null;
		}
	}


	void UpdateStatistics()
	{
		// PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install shows
		// zeros here.
		highscoreLabel.text = PlayerPrefs.GetInt("HighestScore").ToString();
		topMultiplierLabel.text = PlayerPrefs.GetInt("HighestMultiplier").ToString();
		totalSessionsLabel.text = PlayerPrefs.GetInt("TotalSessions").ToString();
		cubesCollectedLabel.text = PlayerPrefs.GetInt("CubesCollected").ToString();

		if (PlayerPrefs.HasKey("TotalPlayTime"))
		{
			totalPlaytimeLabel.text = ConvertSecondsToTimeFormat(PlayerPrefs.GetFloat("TotalPlayTime"));
			// The average is total seconds divided by the session count: 7200 seconds over 4
			// sessions gives 1800, shown as 00h:30m:00s.
			averageSessionLabel.text = ConvertSecondsToTimeFormat(PlayerPrefs.GetFloat("TotalPlayTime") / PlayerPrefs.GetInt("TotalSessions"));
		}
		else
		{
			// averageSessionLabel is left unchanged when no play time has been stored.
			totalPlaytimeLabel.text = "00:00:00";
		}
	}


	string ConvertSecondsToTimeFormat(float s)
	{
		TimeSpan t = TimeSpan.FromSeconds(s);
		// Hours come from TotalHours, so they keep counting past a day: 90061 seconds gives
		// 25h:01m:01s.
		return string.Format("{0:D2}h:{1:D2}m:{2:D2}s",
									(int)t.TotalHours,
									t.Minutes,
									t.Seconds);
	}
}
