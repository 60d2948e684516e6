/*
 * Drives the game through scripted input for each title-menu feature, then checks the ordered
 * output log, the saved prefs and the screen dumps. Each test builds a Game, sometimes seeded with
 * "key=value" prefs, and passes Play a newline-separated script of keys, waits and "screen" dumps
 * that starts with Game.SignIn(). Shows then asserts that its strings appear in that order. Shared
 * scripts such as OpenSettings and OpenStatistics are menu key sequences that expect the selection
 * to sit on the first item after sign-in.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The tutorial, settings, FOV, pause, statistics, achievements, credits and the Konami code.</summary>
	public class MenuTests
	{
		/// <summary>Plays the tutorial through, timed to the tutorial patterns; the first flip comes late when <paramref name="fail"/>.</summary>
		static Game Tutorial(bool fail) => new Game().Play(Game.SignIn() + (fail ? "Return\nwait 4.5\nUpArrow\nwait 2.2\n" : "Return\nwait 2.5\nUpArrow\nwait 3\n")
			+ "DownArrow\nwait 3.2\nUpArrow\nwait 3.2\nDownArrow\nLeftArrow 0.35\nwait 5\nLeftArrow 0.3\nwait 5\nRightArrow 0.3\nwait 8\nscreen\nwait 4\n");

		/// <summary>
		/// Counts pickup sounds in one slice of the log; each tutorial step is expected to hold
		/// three.
		/// </summary>
		static int Pickups(string part) => Regex.Matches(part, "Sound: Multiplier").Count;

		[Fact]
		public void TheTutorialTeachesStepByStepThenSavesItselfAndStartsARun()
		{
			// The passing script flips after 2.5 s, in time for the first tutorial pattern, and
			// every later key matches the next pattern, so no block is hit.
			var game = Tutorial(false);
			// The level-one cue must wait until the last step closes, so only the text before
			// "StepFive hidden" is searched for it.
			Assert.DoesNotContain("Sound: Level 1", game.Output.Substring(0, game.Output.IndexOf("StepFive hidden")));
			Assert.DoesNotContain("BadBlock", game.Output);
			// Splitting on the prompt animation gives one slice per step; Skip(1) drops the text
			// before the first prompt, and each of the next four slices must hold exactly three
			// pickups.
			var steps = game.Output.Split("Prompt plays Prompt");
			Assert.Equal(new[] { 3, 3, 3, 3 }, steps.Skip(1).Take(4).Select(Pickups));
			game.Shows("TutorialPrompt = \"INITIALIZATION\"", "StepOne shown", "TutorialPrompt = \"EXCELLENT\"", "StepTwo shown", "StepThree shown",
				"Panel GameHud shown", "Multiplier = \"0\"", "StepFour shown", "PromptLevel = \"1\"", "StepFour hidden", "TutorialPrompt = \"ENVIRONMENT INITIALIZED\"",
				"StepFive shown", "--- screen ---", "FinalMessage: FLAWLESS CALIBRATION", "StepFive hidden", "Sound: Level 1", "Player plays CubeSlam", "Sound: Begin");
			// Finishing the tutorial stores both flags, so the next start skips the tutorial and
			// the first achievement counts as earned.
			Assert.Equal("1", game.Pref("TutorialPlayed"));
			Assert.Equal("1", game.Pref("Achievement1"));
		}

		[Fact]
		public void ATutorialBlockCountsAFailWithFeedbackButNeverEndsTheRun()
		{
			// The failing script waits 4.5 s before the first flip instead of 2.5 s, so the player
			// meets a block during step one.
			var game = Tutorial(true);
			// A hit in the tutorial plays the pixelate, shake and sound feedback, then the
			// tutorial still moves on to step two and ends with the "with errors" message.
			game.Shows("StepOne shown", "CC_Pixelate on", "Camera shake", "Sound: BadBlock", "CC_Pixelate off", "StepTwo shown",
				"FinalMessage: CALIBRATION COMPLETE WITH ERRORS", "Sound: Begin");
			Assert.DoesNotContain("Game Over", game.Output);
		}

		/// <summary>
		/// From the title, two Downs and Return open Settings; the one-second wait lets the panel
		/// finish showing before the next key.
		/// </summary>
		const string OpenSettings = "DownArrow\nDownArrow\nReturn\nwait 1\n";

		[Fact]
		public void SettingsToggleSoundMusicAndTutorialAndKeepThemForTheNextStart()
		{
			// Inside Settings, Return toggles the selected check and S moves down, so the three
			// Returns switch sound, music and the tutorial flag; Escape returns to the title, and
			// DownArrow shows that the menu takes input again.
			var game = new Game("TutorialPlayed=1").Play(Game.SignIn() + OpenSettings + "Return\nS\nReturn\nS\nReturn\nscreen\nEscape\nwait 1.5\nDownArrow\n");
			game.Shows("Panel Settings shown", "Bus Game volume 0", "Bus VoiceOver volume 0", "Bus UI volume 0", "SoundCheck hidden", "Music: muted", "MusicCheck hidden",
				"TutorialCheck shown", "Panel Title shown", "Panel Settings hidden", "Selection = \"LEADERBOARD\"");
			// TutorialPlayed starts at 1 from the seeded pref and ends at 0, so turning the
			// tutorial check on clears the flag.
			Assert.Equal(("0", "0", "0"), (game.Pref("SoundEnabled"), game.Pref("MusicEnabled"), game.Pref("TutorialPlayed")));
			// The same Game keeps its prefs across Play calls, so the second start must come up
			// muted; only sound is turned back on before three S presses and Return leave the
			// panel.
			game.Play(Game.SignIn() + OpenSettings + "Return\nscreen\nS\nS\nS\nReturn\nwait 1.5\n");
			game.Shows("Bus Game volume 0", "SoundCheck hidden", "Music: muted", "MusicCheck hidden", "Panel Settings shown", "Bus Game volume 1", "SoundCheck shown",
				"Panels: Settings", "SoundCheck: ON", "TutorialCheck: ON", "Panel Title shown", "Panel Settings hidden");
			// Music was not toggled the second time, so its check must stay off.
			Assert.DoesNotContain("MusicCheck: ON", game.Output);
			Assert.Equal("1", game.Pref("SoundEnabled"));
		}

		[Fact]
		public void TheFieldOfVisionButtonCyclesAndTheCameraEasesToIt()
		{
			// Five clicks cycle the view through 80, 120, 170, 20 and back to 45; the dump 0.5 s
			// after the first click catches the camera mid-ease.
			var game = new Game().Play(Game.SignIn() + "click FOVButton\nscreen\nwait 0.5\nscreen\nclick FOVButton\nclick FOVButton\nclick FOVButton\nclick FOVButton\nwait 1\nscreen\n");
			// The first "field of view" in the log is parsed with the invariant culture, so a dot
			// decimal reads the same on any machine.
			var easing = float.Parse(Regex.Match(game.Output, "field of view ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
			// Part of the way from 45 to 80, the value must lie between the two, which shows
			// easing rather than a jump.
			Assert.InRange(easing, 46, 79);
			game.Shows("FOVLabel = \"FOV: 80\"", "field of view 80,", "FOV: 120", "FOV: 170", "FOV: 20", "FOV: 45", "field of view 45,");
		}

		[Fact]
		public void PauseFreezesTheRunAndResumeGoesOn()
		{
			var game = new Game("TutorialPlayed=1").Play(Game.SignIn() + Game.StartRun + "wait 2.5\nclick PauseButton\nscreen\nwait 2\nscreen\nclick ResumeButton\nwait 1\nscreen\n");
			// Each dump is cut at its first dashed separator line, so only the screen's own lines
			// are compared.
			var screens = game.Output.Split("--- screen ---").Skip(1).Select(s => Regex.Replace(s, "\\n--+\\n(.|\\n)*", "")).ToArray();
			Assert.Contains("Panels: PausePanel", screens[0]);
			// Two dumps taken 2 s apart while paused must be identical, so nothing moved at time
			// scale 0.
			Assert.Equal(screens[0], screens[1]);
			Assert.Contains("Panels: GameHud", screens[2]);
			// After resuming, the score must differ from the paused one.
			Assert.NotEqual(Regex.Match(screens[1], "Score \\d+").Value, Regex.Match(screens[2], "Score \\d+").Value);
			game.Shows("Time scale 0", "Panel PausePanel shown", "Time scale 1", "Panel PausePanel hidden", "Panel GameHud shown");
		}

		[Fact]
		public void PauseInTheSlowMotionStopsTimeAndResumeGoesBackToIt()
		{
			var game = new Game("TutorialPlayed=1");
			// MULTIPLIER_OVERRIDE 9 starts the run at level nine, where time runs at 0.07.
			game.Settings["MULTIPLIER_OVERRIDE"] = "9";
			game.Play(Game.SignIn() + Game.StartRun + "wait 2\nclick PauseButton\nwait 1\nclick ResumeButton\n");
			// The trailing newlines make each "Time scale" match exact, so resuming must restore
			// 0.07 rather than 1.
			game.Shows("Time scale 0.07\n", "Time scale 0\n", "Panel PausePanel shown", "Time scale 0.07\n", "Panel GameHud shown");
		}

		/// <summary>
		/// Three Downs and Return open Statistics; after the dump, Return closes the panel and
		/// DownArrow checks that the title takes input again.
		/// </summary>
		const string OpenStatistics = "DownArrow\nDownArrow\nDownArrow\nReturn\nwait 1\nscreen\nReturn\nwait 1.5\nDownArrow\n";

		[Fact]
		public void StatisticsShowTheSavedFiguresAndTheirTimes()
		{
			var game = new Game("HighestScore=4200", "HighestMultiplier=3", "TotalSessions=2", "CubesCollected=77", "TotalPlayTime=3725.5").Play(Game.SignIn() + OpenStatistics);
			// A TotalPlayTime of 3725.5 s splits into 1 h, 2 min and 5 s; the average, 3725.5 / 2
			// sessions = 1862.75 s, is shown as 31 min 2 s.
			game.Shows("HighScoreStat = \"4200\"", "TopMultiplierStat = \"3\"", "SessionsStat = \"2\"", "CubesStat = \"77\"", "TotalPlayTimeStat = \"01h:02m:05s\"",
				"AverageSessionStat = \"00h:31m:02s\"", "Panel Statistics shown", "Panels: Statistics", "Sound: Confirm", "Panel Title shown", "Selection = \"LEADERBOARD\"");
			// A fresh Game has no saved figures, and its total time is shown as "00:00:00" without
			// unit letters.
			Assert.Contains("TotalPlayTimeStat = \"00:00:00\"", new Game().Play(Game.SignIn() + OpenStatistics).Output);
		}

		[Fact]
		public void AchievementsLightTheLevelsReachedAndClose()
		{
			// Three Ups from the first item reach Achievements, and the gamepad jump button closes
			// the panel.
			var game = new Game("Achievement2=1", "Achievement9=1").Play(Game.SignIn() + "UpArrow\nUpArrow\nUpArrow\nReturn\nwait 1\nscreen\nbutton GamePadJump\nwait 1.5\nDownArrow\n");
			var screen = game.After("Panels: Achievements");
			// Only the seeded levels 2 and 9 are printed without a colour suffix.
			Assert.Equal(new[] { "2", "9" }, Regex.Matches(screen, "LEVEL (\\d)\\n").Select(m => m.Groups[1].Value));
			// The seven unearned levels all carry the 0.50 tint, so earned and unearned together
			// make nine.
			Assert.Equal(7, Regex.Matches(screen, "LEVEL \\d \\(RGBA\\(0.50").Count);
			game.Shows("Panel Title shown", "Panel Achievements hidden", "Selection = \"LEADERBOARD\"");
		}

		[Fact]
		public void CreditsShowAndCloseWithTheirKeys()
		{
			// Two Ups reach Credits, and KeypadEnter closes the panel.
			var game = new Game().Play(Game.SignIn() + "UpArrow\nUpArrow\nReturn\nwait 1\nscreen\nKeypadEnter\nwait 1.5\nDownArrow\n");
			game.Shows("Panel Credits shown", "Panels: Credits", "CreditsText: ", "Sound: Confirm", "Panel Title shown", "Panel Credits hidden", "Selection = \"LEADERBOARD\"");
		}

		/// <summary>
		/// The ten-key sequence, with each key on its own line as Play expects.
		/// </summary>
		const string Konami = "UpArrow\nUpArrow\nDownArrow\nDownArrow\nLeftArrow\nRightArrow\nLeftArrow\nRightArrow\nB\nA\n";

		[Fact]
		public void TheKonamiCodeTogglesTheRetroEffectsAndAWrongKeyResetsIt()
		{
			// The first sequence turns the retro effects on and the second turns them off; the
			// third has Space inserted before B, which must break the sequence.
			var game = new Game().Play(Game.SignIn() + Konami + "wait 2\n" + Konami + "wait 2\n" + Konami.Replace("B\n", "Space\nB\n"));
			game.Shows("Sound: Secret", "CC_Pixelate on", "CC_AnalogTV on", "Sound: Secret", "CC_Pixelate off", "CC_AnalogTV off");
			// Only the two complete sequences play the secret sound.
			Assert.Equal(2, game.Count("Sound: Secret"));
		}
	}
}
