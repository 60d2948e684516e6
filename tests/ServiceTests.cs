/*
 * Runs the game against a local score server to check sign-in registration, score upload,
 * leaderboard paging, failed requests, cheater removal and the alpha check. Service writes a
 * temporary player file and starts a ScoreServer on a free port; its Players map is read after
 * Play to see what the game sent. Leaderboard signs in, opens the leaderboard from the title and
 * dumps the first screen, so Rows(game, 1) is the opening page, and later indexes follow the given
 * commands.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ScoreService;
using Xunit;

namespace Tests
{
	/// <summary>The game against the score service stand-in.</summary>
	public class ServiceTests
	{
		/// <summary>A service whose players are "P0001 ..." with falling scores from the top, then the given lines.</summary>
		static ScoreServer Service(int players, params string[] more)
		{
			// The temporary file is created empty and then filled before the server reads it.
			var file = Path.GetTempFileName();
			// Player i is written as "P" with four digits and a score of 100000 - 10i, so P0001
			// has 99990, P0004 has 99960 and P0005 has 99950.
			File.WriteAllLines(file, Enumerable.Range(1, players).Select(i => "P" + i.ToString("0000") + " " + (100000 - i * 10)).Concat(more));
			return new ScoreServer(ScoreServer.FreePort(), file);
		}

		/// <summary>Signs in ALICE, whose saved best gives her rank, and opens the leaderboard.</summary>
		static Game Leaderboard(ScoreServer service, string commands) =>
			new Game().Play(Game.SignIn() + "DownArrow\nReturn\nwait 2\nscreen\n" + commands, service: service.Url);

		/// <summary>
		/// Index 0 is the text before any dump; each dump is cut at its first dashed separator
		/// line, leaving only its rows.
		/// </summary>
		static string Rows(Game game, int screen) => game.Output.Split("--- screen ---")[screen].Split("\n------")[0];

		[Fact]
		public void TheServiceProgramStartsOnAPortAndTheGameIsPointedAtIt()
		{
			int port = ScoreServer.FreePort();
			// Starts the built service as its own process, with the port as its argument, and
			// reads its console output.
			var program = Process.Start(new ProcessStartInfo("dotnet", "ScoreService.dll " + port) { RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory });
			try
			{
				// The first line the process prints shows where it listens.
				Assert.Contains("listening on http://127.0.0.1:" + port, program.StandardOutput.ReadLine());
				var game = new Game().Play(Game.SignIn("bob"), service: "http://127.0.0.1:" + port);
				Assert.Contains("Log: WWW Ok!", game.Output);
				// The game upper-cases the signed-in name before registering it.
				Assert.Equal("createScore BOB", program.StandardOutput.ReadLine());
			}
			finally { program.Kill(); }
		}

		[Fact]
		public void SignInRegistersThePlayerWithScoreZero()
		{
			using var service = Service(0);
			new Game().Play(Game.SignIn(), service: service.Url);
			// A new player is registered with a best of zero.
			Assert.Equal(0, service.Players["ALICE"]);
		}

		[Fact]
		public void TheEndOfARunUploadsTheScoreAsTheBest()
		{
			using var service = Service(0);
			var game = new Game("TutorialPlayed=1").Play(Game.SignIn() + Game.StartRun + "wait 3\nUpArrow\nwait 4\n", service: service.Url);
			var score = int.Parse(Regex.Match(game.Output, "GameOverScore = \"(\\d+)\"").Groups[1].Value);
			Assert.True(score > 0);
			Assert.Equal(score, service.Players["ALICE"]);
		}

		[Fact]
		public void TheLeaderboardShowsTenRowsFromThePlayersRankAndScrolls()
		{
			// AARON ties with ALICE and is listed first.
			using var service = Service(30, "ALICE 99955", "AARON 99955");
			var game = Leaderboard(service, "UpArrow\nscreen\nDownArrow 1\nscreen\nwait 0.5\nEscape\nwait 1.5\nDownArrow\n");
			game.Shows("Panel Loading shown", "Log: Range: 1,100", "Panel Leaderboard shown", "Panel Loading hidden");
			var first = Rows(game, 1);
			// The opening page starts at the player's own rank 6, so row 9 is rank 15, which is
			// P0013.
			Assert.Contains("Rank0: 0000006  <- you\n  Name0: ALICE  <- you", first);
			Assert.Contains("Rank9: 0000015\n  Name9: P0013", first);
			// One Up shows rank 5 in row 0.
			Assert.Contains("Rank0: 0000005\n  Name0: AARON\n  Points0: 99955\n  Rank1: 0000006  <- you", Rows(game, 2));
			var held = game.Output.Split("--- screen ---")[2];
			// Holding Down for a second plays four to seven steps and scrolls the player off the
			// page.
			Assert.InRange(Regex.Matches(held, "Sound: NavigationDown").Count, 4, 7);
			Assert.DoesNotContain("<- you", Rows(game, 3));
			// Escape goes back to the title.
			game.Shows("--- screen ---", "--- screen ---", "--- screen ---", "Sound: Confirm", "Title plays ShowTitleScreen", "Panel Leaderboard hidden", "Selection = \"LEADERBOARD\"");
		}

		[Fact]
		public void APlayerNearAPageEndIsShownLastAndDownFetchesTheNextHundred()
		{
			// 98045 lies between P0195 (98050) and P0196 (98040), giving rank 196, near the end of
			// the 101–200 block.
			using var service = Service(250, "ALICE 98045");
			var game = Leaderboard(service, "DownArrow\nDownArrow\nDownArrow\nDownArrow\nscreen\nDownArrow\nwait 1\nscreen\n");
			Assert.Contains("Log: Range: 101,200", game.Output);
			// Near the end of a block the player is put in row 9, so the page shows ranks 187 to
			// 196.
			Assert.Contains("Rank0: 0000187", Rows(game, 1));
			Assert.Contains("Rank9: 0000196  <- you", Rows(game, 1));
			// Four Downs reach 191–200, the end of the block; one more fetches 201–300, where rank
			// 201 is P0200 because the player sits above it.
			Assert.Contains("Rank0: 0000191", Rows(game, 2));
			Assert.Equal(2, game.Count("Panel Loading shown"));
			Assert.Contains("Rank0: 0000201\n  Name0: P0200", Rows(game, 3));
		}

		[Fact]
		public void DownStopsOnceAShortListsLastRowsShow()
		{
			// There are five entries in all, with the player last at rank 5.
			using var service = Service(4, "ALICE 99945");
			var game = Leaderboard(service, "DownArrow\nDownArrow\nscreen\n");
			Assert.Contains("Rank0: 0000005  <- you", Rows(game, 2));
			// Once the last rows show, Down does nothing and plays no sound.
			Assert.DoesNotContain("Sound: NavigationDown", game.After("Panel Leaderboard shown"));
		}

		[Fact]
		public void UpAtAPageTopFetchesThePreviousHundred()
		{
			// 98955 ranks 105, between P0104 (98960) and P0105 (98950).
			using var service = Service(250, "ALICE 98955");
			var game = Leaderboard(service, "UpArrow\nUpArrow\nUpArrow\nUpArrow\nscreen\nUpArrow\nwait 1\nscreen\n");
			Assert.Contains("Rank0: 0000105  <- you", Rows(game, 1));
			// Four Ups reach rank 101, the top of the block; one more fetches ranks 1–100.
			Assert.Contains("Rank0: 0000101", Rows(game, 2));
			Assert.Contains("Rank0: 0000001\n  Name0: P0001", Rows(game, 3));
		}

		[Fact]
		public void APlayerPastAThousandIsShownUnderTheTopNine()
		{
			// Every generated score is at least 89950, so a best of 5 ranks 1006.
			using var service = Service(1005, "ALICE 5");
			var first = Rows(Leaderboard(service, ""), 1);
			Assert.Contains("Rank0: 0000001\n  Name0: P0001", first);
			Assert.Contains("Rank8: 0000009", first);
			// Past a thousand, rows 0–8 show the top nine and row 9 shows the player.
			Assert.Contains("Rank9: 0001006  <- you\n  Name9: ALICE  <- you\n  Points9: 5", first);
		}

		[Fact]
		public void AFailedRequestHidesTheLeaderboardAndShowsTheTitle()
		{
			// The service comes up after the sign-in, so the second time it answers that it doesn't know the player.
			int port = ScoreServer.FreePort();
			// The server is assigned by the action passed to Play, so it can be disposed after the
			// run.
			ScoreServer service = null;
			var game = new Game().Play(Game.SignIn() + "DownArrow\nReturn\nwait 2\nDownArrow\n#!\nReturn\nwait 2\nDownArrow\n",
				service: "http://127.0.0.1:" + port, action: () => service = new ScoreServer(port));
			service.Dispose();
			game.Shows("Panel Loading shown", "Log: WWW Error: Connection refused", "Title plays ShowTitleScreen", "Panel Loading hidden", "Selection = \"LEADERBOARD\"",
				"Panel Loading shown", "Log: WWW Error: \n", "Title plays ShowTitleScreen", "Panel Loading hidden", "Selection = \"LEADERBOARD\"");
			Assert.DoesNotContain("Panel Leaderboard shown", game.Output);
			Assert.DoesNotMatch("(?m)^Error", game.Output);
		}

		[Fact]
		public void ACheaterIsDeletedAndShownAsRemoved()
		{
			// Three players at 99990–99970 put the lowercase entry at rank 4, which is row 3 of
			// the page.
			using var service = Service(3, "sneaky 99955");
			var game = Leaderboard(service, "UpArrow\nUpArrow\nUpArrow\nUpArrow\nscreen\n");
			// After four Ups the row reads REMOVED with 0 points.
			Assert.Contains("Name3: REMOVED\n  Points3: 0", Rows(game, 2));
			Assert.Contains("Log: Cheater removed", game.Output);
			// The entry is gone from the server as well.
			Assert.False(service.Players.ContainsKey("sneaky"));
		}

		[Fact]
		public void TheAlphaCheckIsRefusedByTheServiceAndTheProgramQuits()
		{
			using var service = Service(0);
			// With the alpha check on, the server refuses validation, and the game shows the
			// invalidated panel and then quits.
			var game = new Game().Play("wait 2.5\nscreen\nwait 1\n", service: service.Url, alphaCheck: true);
			game.Shows("Log: Game Online But Not Validated -> Quit", "AlphaCamera shown", "InvalidatedLabel shown", "Panel AlphaPanel shown", "--- screen ---", "Quit");
			// The offline label never appears, since the server answered.
			Assert.DoesNotContain("OfflineLabel", game.Output);
		}
	}
}
