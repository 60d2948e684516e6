/*
 * Drives the start-up flow by feeding newline-separated command scripts (key names, type, wait,
 * screen, button, axis, mouse) to Game.Play and searching the text it collects in Output, so the
 * assertions depend on the exact wording Game logs. The sign-in test calls Play twice on one game
 * and checks lines from both calls. The last two tests exercise KeyGen and Crypto directly.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The scenes, the alpha check, sign-in, the title menu, quit, calibration.</summary>
	public class StartTests
	{
		[Fact]
		public void AlphaCheckWithoutTheServiceShowsOfflineAndQuitsThreeSecondsLater()
		{
			var game = new Game().Play("wait 2.5\nscreen\nwait 1\nscreen\n", alphaCheck: true);
			game.Shows("Log: Game Not Online -> Quit", "AlphaCamera shown", "OfflineLabel shown", "Panel AlphaPanel shown", "--- screen ---", "Quit");
			Assert.DoesNotContain("InvalidatedLabel", game.Output);
			// Splitting on the marker and skipping the text before it counts the screen dumps: the
			// one at 2.5 s appears, while the one at 3.5 s must not, because the quit comes three
			// seconds in.
			Assert.Single(game.Output.Split("--- screen ---").Skip(1));
		}

		[Fact]
		public void SignInConfirmsTheNameInCapitalsThenShowsTheTitle()
		{
			var game = new Game().Play("Return\ntype bob\nmouse\ntype PLAYER\nReturn\nwait 1\n");
			Assert.DoesNotContain("bob", game.Output);
			Assert.Contains("NameInput = \"PLAYER\"", game.Output);
			// After the first script the typed name is visible but not yet confirmed.
			Assert.DoesNotContain("ConfirmedName", game.Output);
			game.Play("type alice\nbutton GamePadStart\nwait 2.5\nscreen\n");
			game.Shows("ConfirmedName = \"ALICE\"", "Sound: Confirm", "SignIn plays HideSignIn", "Log: WWW Error", "Title plays ShowTitleScreen", "Panel Title shown", "Panel SignIn hidden");
			Assert.Contains("Panels: Title", game.Output);
		}

		[Fact]
		public void TitleMenuMovesAndWrapsWithTheItemInCapitals()
		{
			var game = new Game().Play(Game.SignIn() + "UpArrow\nS\nS\nW\naxis GamePadVerticalDPad -1\nwait 3\n");
			Assert.DoesNotMatch("(?m)^Error", game.Output);
			game.Shows("Sound: Velocibox", "Sound: NavigationUp", "Selection = \"QUIT\"", "Sound: NavigationDown", "Selection = \"PLAY\"",
				"Selection = \"LEADERBOARD\"", "Sound: NavigationUp", "Selection = \"PLAY\"", "Selection = \"LEADERBOARD\"");
			// Several menu moves still play the Velocibox sound only once.
			Assert.Equal(1, game.Count("Sound: Velocibox"));
		}

		[Fact]
		public void ConfirmingQuitEndsTheProgram()
		{
			var game = new Game().Play(Game.SignIn() + "UpArrow\nReturn\nscreen\n");
			Assert.EndsWith("Quit", game.Output.Trim());
			Assert.DoesNotContain("--- screen ---", game.Output);
		}

		[Fact]
		public void EachArrowDissolvesItsPlaneOnceThenArrowsOnlySpin()
		{
			var game = new Game().Play("DownArrow\nDownArrow\nwait 1\nscreen\nUpArrow\nLeftArrow\nRightArrow\nwait 3\nscreen\nLeftArrow\n");
			// Only the first screen dump is checked here.
			var first = game.After("--- screen ---");
			Assert.Contains("Plane Ground: Level1, dissolve 0.", first);
			Assert.Contains("Plane Ceiling: Level1, dissolve 1,", first);
			Assert.Equal(1, game.Count("Tilt plays SpinDown"));
			Assert.Contains("Plane RightWall: Level1, dissolve 0,", game.After("Tilt plays SpinRight"));
			// Both LeftArrow presses spin.
			Assert.Equal(2, game.Count("Tilt plays SpinLeft"));
		}

		[Fact]
		public void KeyGenGivesCapitalsAndNumbersFromZeroToNinetyNine()
		{
			// With 2000 draws, every letter and every number from 0 to 99 is very likely to
			// appear, so the Z, minimum and maximum checks rely on the sample size.
			var letters = Enumerable.Range(0, 2000).Select(i => KeyGen.GenAlphabets()).ToList();
			var numbers = Enumerable.Range(0, 2000).Select(i => int.Parse(KeyGen.GenNumbers())).ToList();
			Assert.All(letters, l => Assert.Matches("^[A-Z]$", l));
			Assert.Contains("Z", letters);
			Assert.Equal(0, numbers.Min());
			Assert.Equal(99, numbers.Max());
		}

		[Fact]
		public void CryptoDecryptGivesBackWhatEncryptHid()
		{
			const string text = "api_key=KEY&response=json&username=ALICE%20B&score=1200";
			Assert.NotEqual(text, Crypto.Encrypt(text));
			// Decrypting the encrypted text must restore the exact original query string.
			Assert.Equal(text, Crypto.Decrypt(Crypto.Encrypt(text)));
		}
	}
}
