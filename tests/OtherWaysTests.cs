/*
 * Exercises the ways of input other than the keyboard (gamepad axes and buttons, touch buttons,
 * tilt and tap), along with the demo, demo-menu, quickstart and blur modes chosen by Play's second
 * argument. Players pulls every "Player: ..." line from the log in order, so each index matches
 * one "screen" command of the script. Run seeds TutorialPlayed=1, so the run starts straight after
 * the Play menu.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>Gamepad, touch, tilt, the two demos, quick start and the blur test.</summary>
	public class OtherWaysTests
	{
		/// <summary>
		/// Each match runs to the end of its line, giving one entry per dump.
		/// </summary>
		static string[] Players(Game game) => Regex.Matches(game.Output, "Player: .*").Select(m => m.Value).ToArray();

		static Game Run(string commands, string args = "main") =>
			new Game("TutorialPlayed=1").Play(Game.SignIn() + Game.StartRun + commands, args);

		[Fact]
		public void TheGamepadSteersFlipsRidesWallsAndGivesControlBackToKeys()
		{
			// Holding the vertical D-pad down for 0.5 s must move the selection only once, and
			// pushing up then returns it to PLAY.
			var game = new Game("TutorialPlayed=1").Play(Game.SignIn() + "axis GamePadVerticalDPad -1 0.5\naxis GamePadVerticalDPad 1\nwait 0.2\n"
				+ "Return\nwait 1.5\nbutton GamePadStart\nwait 2\naxis GamePadHorizontal -0.3 0.3\nscreen\naxis GamePadHorizontal -0.6 0.3\nscreen\n"
				+ "axis GamePadHorizontal -1 1\nscreen\nbutton GamePadJump\nwait 0.3\nscreen\nUpArrow\nwait 0.3\nscreen\nRightArrow 0.2\nscreen\n");
			game.Shows("Selection = \"LEADERBOARD\"", "Selection = \"PLAY\"", "Panel GameHud shown");
			Assert.Equal(1, game.Count("Selection = \"LEADERBOARD\""));
			var players = Players(game);
			// An axis of -0.3 leaves the player centred at x 0, while -0.6 moves it at least 2
			// units left.
			Assert.Contains("ground plane at (0.0, -6.0", players[0]);
			Assert.Matches("ground plane at \\(-[2-9]", players[1]);
			// Full left held for a second carries the player up the left wall onto the ceiling.
			Assert.Contains("ceiling plane", players[2]);
			Assert.Contains("ground plane", players[3]);
			Assert.Contains("ceiling plane", players[4]);
			// The first 35 characters hold the plane and the position, so a difference there shows
			// that the arrow key still steers after the gamepad was used.
			Assert.NotEqual(players[4].Substring(0, 35), players[5].Substring(0, 35));
			Assert.Equal(2, game.Count("Sound: Flip"));
		}

		[Fact]
		public void ConfirmingReplayWithTheGamepadFlipsNothing()
		{
			// UpArrow after 3 s flips into a block, and the jump button then confirms Replay on
			// the game-over page.
			var game = Run("wait 3\nUpArrow\nwait 5\nbutton GamePadJump\nwait 3\nscreen\n");
			// "turned 0" and the ground plane show that the confirming press did not flip the new
			// run.
			game.Shows("Panel GameOver shown", "Sound: Replay", "Sound: Begin", "turned 0\n", "Player: ground plane");
			Assert.Equal(1, game.Count("Sound: Flip"));
		}

		[Fact]
		public void TheDPadSwipesTheGameOverPagesOneStepAPush()
		{
			// Each D-pad push is held for 0.5 s but must swipe only one page.
			var game = Run("wait 3\nUpArrow\nwait 4\naxis GamePadHorizontalDPad -1 0.5\naxis GamePadHorizontalDPad 1 0.5\naxis GamePadVerticalDPad -1\nwait 0.2\n");
			game.Shows("Panel GameOver shown", "Sound: SwipeLeft", "Sound: SwipeRight", "GameOverSelectionBox plays Pulse");
			Assert.Equal(1, game.Count("Sound: SwipeLeft"));
		}

		[Fact]
		public void TouchButtonsSteerRideAndFlipAndBothCancel()
		{
			// "main --touch" turns on touch mode, and pressing both side buttons together must
			// leave the player centred.
			var game = Run("touch LeftButton+RightButton 0.3\nscreen\ntouch LeftButton 0.2\nscreen\ntouch LeftButton 1\nscreen\ntouch UpButton\nwait 0.3\nscreen\nLeftArrow 0.3\nscreen\n", "main --touch");
			var players = Players(game);
			Assert.Contains("ground plane at (0.0, -6.0", players[0]);
			Assert.Matches("ground plane at \\(-[1-9]", players[1]);
			Assert.Contains("ceiling plane", players[2]);
			Assert.Contains("ground plane", players[3]);
			// In touch mode the held LeftArrow leaves the player where it was.
			Assert.Equal(players[3].Substring(0, 35), players[4].Substring(0, 35));
			Assert.Equal(1, game.Count("Sound: Flip"));
		}

		[Fact]
		public void TiltSteersAndRidesAndATapFlips()
		{
			// "main --tilt" turns on tilt; 0.05 is too small to move the player, while -0.5 steers
			// left and, held longer, rides up onto the ceiling.
			var game = Run("tilt 0.05 0.3\nscreen\ntilt -0.5 0.2\nscreen\ntilt -0.5 1\nscreen\ntap\nwait 0.3\nscreen\n", "main --tilt");
			var players = Players(game);
			Assert.Contains("ground plane at (0.0, -6.0", players[0]);
			Assert.Matches("ground plane at \\(-[1-9]", players[1]);
			Assert.Contains("ceiling plane", players[2]);
			Assert.Contains("ground plane", players[3]);
		}

		[Fact]
		public void TheDemoEndsAtLevelFourAndABlockShowsGameOver()
		{
			var game = new Game("TutorialPlayed=1");
			// The run starts at level three, so one level-up reaches four, which ends the demo.
			game.Settings["MULTIPLIER_OVERRIDE"] = "3";
			game.Play(Game.SignIn() + Game.StartRun + "wait 7\nscreen\nReturn\nwait 6\n", "demo");
			Assert.DoesNotMatch("(?m)^Error", game.Output);
			game.Shows("Multiplier = \"3\"", "GameOver plays ShowGameOver", "GameOverMultiplier = \"4\"", "DemoMessage = \"END OF DEMO\"", "Panels: GameOver", "DemoMessage: END OF DEMO");
			// The demo ends on a pickup; the replay's first pickup starts a new chain.
			var replay = game.Output.Split("Sound: Begin")[2];
			// The text after the second "Sound: Begin" is the replay; two pickup sounds before the
			// chain reads 2 mean the count restarted at one.
			Assert.Equal(2, Regex.Matches(replay.Substring(0, replay.IndexOf("ScoreChain = \"2\"")), "Sound: Multiplier").Count);
			// Clearing the override starts the second demo at level one, where an early flip hits
			// a block and shows "GAME OVER" instead.
			game.Settings.Clear();
			game.Play(Game.SignIn() + Game.StartRun + "UpArrow\nwait 4\n", "demo");
			game.Shows("Sound: Flip", "DemoMessage = \"GAME OVER\"", "GameOver plays ShowGameOver");
		}

		[Fact]
		public void TheDemoMenuShowsTheScoreAndReplaysARunThatCountsOnce()
		{
			var game = new Game("TutorialPlayed=1");
			game.Settings["MULTIPLIER_OVERRIDE"] = "3";
			// "demo-menu" shows a menu in place of game over; Return then replays, and a move to
			// the left keeps the new run alive through the last two dumps.
			game.Play(Game.SignIn() + Game.StartRun + "wait 6\nscreen\nReturn\nwait 3.75\nLeftArrow 0.3\nscreen\nwait 0.5\nscreen\n", "demo-menu");
			Assert.DoesNotMatch("(?m)^Error", game.Output);
			game.Shows("DemoMenu shown", "Sound: Game Over", "Panels: GameHud", "DemoScore: SCORE: ", "PRESS ENTER", "Player plays CubeSlam", "Sound: Replay",
				"DemoMenu hidden", "Sound: Begin");
			// The score shown in the demo menu is the one saved as the best.
			Assert.Equal(Regex.Match(game.Output, "DemoScore: SCORE: (\\d+)").Groups[1].Value, game.Pref("HighestScore"));
			var scores = Regex.Matches(game.Output, "\\nScore (\\d+),").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			// Indexes 1 and 2 are the scores in the last two dumps, taken 0.5 s apart, so the
			// replay gains between 4 and 10 points in that half second.
			Assert.InRange(scores[2] - scores[1], 4, 10);
		}

		[Fact]
		public void QuickStartRunsOnReturnWithoutSignInOrTitleAndReplaysFromGameOver()
		{
			// "quickstart" skips sign-in: Return starts the run, Space flips into a block, and
			// DownArrow then Return pick Replay.
			var game = new Game().Play("wait 1\nReturn\nwait 3.5\nSpace\nwait 5\nscreen\nDownArrow\nReturn\nwait 4\n", "quickstart");
			Assert.DoesNotContain("SignIn", game.Output);
			Assert.DoesNotContain("Title", game.Output);
			Assert.DoesNotContain("MENU", game.Output);
			Assert.DoesNotMatch("(?m)^Error", game.Output);
			game.Shows("Panel GameHud shown", "Sound: Begin", "Sound: Multiplier", "Sound: Flip", "Panels: GameOver", "Replay: REPLAY", "Sound: Replay", "Sound: Begin");
			// One Begin comes from the first run and one from the replay.
			Assert.Equal(2, game.Count("Sound: Begin"));
		}

		[Fact]
		public void TheBlurRisesWithUpToTwentyAndFallsWithDownToZero()
		{
			// In "blur" mode, held keys or named buttons change the value by one per second, kept
			// between 0 and 20.
			var game = new Game().Play("UpArrow 5\nscreen\nbutton Up 20\nscreen\nDownArrow 3\nscreen\nbutton Down 30\nscreen\n", "blur");
			Assert.DoesNotMatch("(?m)^Error", game.Output);
			// Holding up for 5 s gives 5, 20 s more stops at 20, 3 s down gives 17, and 30 s down
			// stops at 0; values are rounded before the comparison.
			Assert.Equal(new[] { "5", "20", "17", "0" },
				Regex.Matches(game.Output, "Current value: ([0-9.]+)").Select(m => System.Math.Round(double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToString()));
		}
	}
}
