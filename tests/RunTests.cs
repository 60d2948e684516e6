/*
 * Scripts complete runs through Play and checks the order of the log, the saved prefs and the text
 * of each screen dump. Run seeds TutorialPlayed=1 after any given prefs, so Game.StartRun goes
 * from Play through the instructions straight into a run. Screens splits the log at each dump
 * marker and drops the text before the first one, so index n is the nth "screen" command. Some
 * tests set MULTIPLIER_OVERRIDE or RIGGED_PATTERNS in Settings before Play, to start at a chosen
 * level or with a fixed order of patterns.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The run, from Play to game over, replay and menu.</summary>
	public class RunTests
	{
		static Game Run(string commands, params string[] prefs) =>
			new Game(prefs.Append("TutorialPlayed=1").ToArray()).Play(Game.SignIn() + Game.StartRun + commands);

		static string[] Screens(Game game) => game.Output.Split("--- screen ---").Skip(1).ToArray();

		[Fact]
		public void PlayShowsTheInstructionsThenTheSlamStartsTheRun()
		{
			// HighestScore=500 becomes the score shown to beat.
			var game = Run("screen\n", "HighestScore=500");
			game.Shows("Title plays HideTitleScreen", "Panel Instructions shown", "Instructions plays HideTutorialAndStartGame", "Sound: Replay",
				"Sound: Level 1", "Player plays CubeSlam", "NoiseAndGrain off", "Sound: Charge", "Sound: CubeSlam", "Panel GameHud shown",
				"Sound: Begin", "Music: playing TranceRouteEdit1", "ScoreToBeat = \"500\"", "ScoreToBeat plays ShowScoreToBeat");
			var screen = Screens(game).Single();
			Assert.Contains("Panels: GameHud\n", screen);
			Assert.Contains("Score: 0000", screen);
			Assert.Contains("Multiplier: 1", screen);
			Assert.Contains("at (0.0, -2.0, -15.0)", screen);
		}

		[Fact]
		public void KeysMoveFlipAndRideRoundAllFourCorners()
		{
			// Both arrows together cancel out; each later left hold carries the player further
			// round, to the left wall, the ceiling, the right wall and back to the ground, and
			// then W and Space each flip.
			var game = Run("LeftArrow+RightArrow 0.3\nscreen\nLeftArrow 0.2\nscreen\nLeftArrow 0.3\nLeftArrow 0.4\nscreen\nLeftArrow 0.4\nscreen\n"
				+ "LeftArrow 0.4\nLeftArrow 0.5\nscreen\nLeftArrow 0.3\nLeftArrow 0.4\nscreen\nW\nwait 0.3\nscreen\nSpace\nwait 0.3\nscreen\n");
			var players = Screens(game).Select(s => Regex.Match(s, "Player: .*").Value).ToArray();
			Assert.StartsWith("Player: ground plane at (0.0, -6.0", players[0]);
			// Moving left also tilts the player.
			Assert.Matches("ground plane at \\(-[1-9].*tilt [1-9]", players[1]);
			// On a wall the player stands at x -9.9 with a 1 by 0.5 hitbox.
			Assert.Matches("left plane at \\(-9.9.*hitbox 1 x 0.5", players[2]);
			Assert.Contains("ceiling plane", players[3]);
			Assert.Matches("right plane at \\(9.9.*hitbox 1 x 0.5", players[4]);
			Assert.Contains("ground plane", players[5]);
			Assert.Contains("ceiling plane", players[6]);
			Assert.Contains("ground plane", players[7]);
			Assert.Equal(2, game.Count("Sound: Flip"));
		}

		/// <summary>
		/// Reads the y offset of the ground texture, which grows as the floor scrolls past.
		/// </summary>
		static double Offset(string screen) =>
			double.Parse(Regex.Match(screen, "Ground: .*texture offset \\(0.00, ([0-9.]+)\\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

		[Fact]
		public void PatternsComeNeverTwiceInARowPauseAndGoOncePassed()
		{
			var game = new Game("TutorialPlayed=1");
			// RIGGED_PATTERNS fixes the order of patterns, so the first dump shows four pickups
			// and three blocks ahead.
			game.Settings["RIGGED_PATTERNS"] = "1";
			// Fourteen dumps 0.25 s apart sample the scroll through the pause after a pattern.
			game.Play(Game.SignIn() + Game.StartRun + "screen\nwait 2.6\n" + string.Concat(Enumerable.Repeat("screen\nwait 0.25\n", 14)) + "wait 6\n");
			var first = Screens(game)[0];
			Assert.Equal((4, 3), (Regex.Matches(first, "Ahead: MultiplierPickUps").Count, Regex.Matches(first, "Ahead: Blocks").Count));
			var offsets = Screens(game).Skip(1).Select(Offset).ToList();
			// The differences between neighbouring dumps give the scroll per quarter second, and
			// drops are discarded.
			var steps = offsets.Zip(offsets.Skip(1), (a, b) => b - a).Where(step => step >= 0).ToList();
			// The smallest step shows the pause, and the largest shows full speed.
			Assert.InRange(steps.Min(), 0, 0.03);
			Assert.InRange(steps.Max(), 0.06, 0.1);
			// The level rises during the pause, and the next level runs at full speed.
			Assert.InRange(steps.Last(), 0.06, 0.1);
			var spawned = Regex.Matches(game.Output, "(Pattern.) shown").Select(m => m.Groups[1].Value).ToList();
			Assert.True(spawned.Count > 6);
			// No pattern may follow itself.
			Assert.All(spawned.Zip(spawned.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
			game.Shows("PatternA shown", "PatternB shown", "PatternA hidden");
			// A new pattern appears right after the old ones hide, together with the heat wave,
			// before level two begins.
			Assert.Matches("(Pattern. hidden\n)+Pattern. shown\nHeatWave shown\n(.*\n)*Multiplier = \"2\"", game.Output);
		}

		[Fact]
		public void PickupsScoreChainAndRaiseTheLevel()
		{
			// HighestScore=300 is beaten during the run, so the high-score sound plays once.
			var game = Run("wait 2.5\nscreen\nwait 3\nscreen\nLeftArrow 0.3\nwait 4\n", "HighestScore=300");
			// The second pickup in a chain raises the pitch from 1.00 to 1.02.
			game.Shows("Sound: Multiplier (pitch 1.00)", "PickupEffect shown", "Score = \"0100\"", "ScoreChain = \"2\"", "Sound: Multiplier (pitch 1.02)");
			game.Shows("Sound: New HighScore Achieved", "\nHeatWave shown", "Sound: CubeSlam", "Camera shake", "PromptLevel = \"2\"", "AchievementPrompt plays NewAchievementPrompt",
				"Sound: Achievement1", "AchievementEffect shown", "Multiplier = \"2\"", "Sound: Level 2");
			Assert.Equal(1, game.Count("Sound: New HighScore Achieved"));
			// One pickup fills a fifth of the meter.
			Assert.Contains("MeterBar: filled 0.2", Screens(game)[0]);
			var levelTwo = Screens(game)[1];
			Assert.Contains("Plane Ground: Level2", levelTwo);
			// Level two swaps the ground texture and the fog colour.
			Assert.Contains("fog RGBA(0.22, 0.78", levelTwo);
			Assert.Equal("1", game.Pref("Achievement2"));
			// After the level-up the chain ends and its label clears.
			game.Shows("Multiplier = \"2\"", "Sound: PowerDown", "ScoreChain = \"\"");
		}

		[Fact]
		public void LevelNineSlowsTimeUntilTheFinalPickupShowsMax()
		{
			var game = new Game("TutorialPlayed=1");
			game.Settings["MULTIPLIER_OVERRIDE"] = "9";
			// The run starts at level nine; the first dump falls during the slow motion and the
			// second after the final pickup.
			game.Play(Game.SignIn() + Game.StartRun + "wait 2.5\nscreen\nwait 5\nscreen\nwait 18\n");
			game.Shows("Sound: Charge", "Time scale 0.07", "Time scale 1", "Max shown", "\nHeatWave shown", "Sound: Multiplier\nSound: CubeSlam\nSound: Disintegrate", "\nHeatWave shown");
			Assert.Contains("time scale 0.07", Screens(game)[0]);
			var after = Screens(game)[1];
			Assert.Contains("Max: MAX", after);
			// The meter shows a two-digit value starting with 1.
			Assert.Matches("meter 1[0-9]", after);
			Assert.Contains("Multiplier: 9", after);
			// Each reused level-nine pattern shows its final pickup again.
			Assert.True(game.Count("Time scale 1") >= 5);
		}

		[Fact]
		public void DyingInTheSlowMotionBringsTimeBack()
		{
			var game = new Game("TutorialPlayed=1");
			game.Settings["MULTIPLIER_OVERRIDE"] = "9";
			// An immediate flip hits a block during the slow motion.
			game.Play(Game.SignIn() + Game.StartRun + "UpArrow\nwait 5\nscreen\n");
			// Game over restores time scale 1, and the final pickup is never reached.
			game.Shows("Sound: Flip", "Time scale 0.07", "Time scale 1", "Sound: Game Over", "time scale 1\n");
			Assert.DoesNotContain("Max shown", game.Output);
		}

		[Fact]
		public void HittingABlockEndsTheRunSavesTheFiguresAndShowsGameOver()
		{
			// A flip into a block after 3 s ends the run; LeftArrow then swipes the game-over
			// page, and RightArrow swipes it back.
			var game = Run("wait 3\nUpArrow\nwait 4\nscreen\nLeftArrow\nwait 1.5\nscreen\nRightArrow\nwait 0.5\n");
			// The page starts at -1620 and slides to 0.
			Assert.Contains("Game over page at -1620", Screens(game)[0]);
			game.Shows("Sound: Flip", "Camera shake", "Panel GameHud hidden", "GameOver plays ShowGameOver", "GameOverScore = \"0", "GameOverScoreBackground = \"0000\"",
				"GameOverMultiplier = \"1\"", "Sound: Game Over", "Panel GameOver shown", "Sound: Achievement1", "AchievementEffect shown",
				"Sound: Achievement2", "HighScoreBanner plays ShowNewHighScore", "Sound: SwipeLeft", "Sound: SwipeRight");
			var score = Regex.Match(game.Output, "GameOverScore = \"(\\d+)\"").Groups[1].Value;
			// The saved best equals the shown score without its leading zeros.
			Assert.Equal(int.Parse(score).ToString(), game.Pref("HighestScore"));
			Assert.Equal("1", game.Pref("HighestMultiplier"));
			Assert.Equal("1", game.Pref("TotalSessions"));
			Assert.True(float.Parse(game.Pref("TotalPlayTime"), System.Globalization.CultureInfo.InvariantCulture) > 3);
			Assert.True(int.Parse(game.Pref("CubesCollected")) > 0);
			Assert.Matches("Game over page at -?0\n", Screens(game)[1]);
		}

		[Fact]
		public void ReplayStartsANewRunAndMenuShowsAWorkingTitle()
		{
			// In the first run LeftArrow swipes a page and Return picks Replay; in the second run
			// DownArrow then Return pick Menu, which leads back to the title.
			var game = Run("wait 3\nUpArrow\nwait 5\nLeftArrow\nReturn\nwait 2\nUpArrow\nwait 5\nscreen\nDownArrow\nReturn\nwait 2\nDownArrow\n");
			game.Shows("Panel GameOver shown", "Sound: SwipeLeft", "Player plays CubeSlam", "Sound: Replay", "Panel GameHud shown", "Music: playing\n",
				"Panel GameOver shown", "Game over page at -1620", "Sound: Confirm", "Panel Title shown", "Selection = \"LEADERBOARD\"");
			// Two runs count as two sessions.
			Assert.Equal("2", game.Pref("TotalSessions"));
		}

		[Fact]
		public void EffectsWarpDissolveScrollTurnAndDespawn()
		{
			var game = new Game("TutorialPlayed=1").Play(Game.SignIn() + "Return\nwait 1.5\nReturn\nwait 1.2\nscreen\nUpArrow\nwait 0.5\nscreen\nDownArrow\nwait 3.5\nscreen\nwait 1\n");
			var screens = Screens(game);
			// Shortly after the start the field of view is above its resting 45.
			Assert.Matches("field of view (4[6-9]|[5-9][0-9])", screens[0]);
			Assert.Contains("TopLight ForceVertex", screens[1]);
			// In the middle of the flip the player has turned over 100 degrees.
			Assert.Matches("turned 1[0-9][0-9]", screens[1]);
			Assert.Contains("field of view 45,", screens[2]);
			Assert.Contains("Plane Ground: Level1, dissolve 0,", screens[2]);
			Assert.Contains("fish-eye -0.2", screens[2]);
			// In the 4 s between the first and third dumps the ground scrolls by 0.8 to 1.3.
			Assert.InRange(Offset(screens[2]) - Offset(screens[0]), 0.8, 1.3);
			game.Shows("PickupEffect shown", "PickupEffect hidden");
		}
	}
}
