using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using ScoreService;
using Xunit;

namespace Tests
{
	public class ScoreServiceTests
	{
		static readonly HttpClient client = new HttpClient();

		static HttpResponseMessage Post(ScoreServer server, string method, params (string key, string value)[] fields) =>
			client.PostAsync(server.Url + "/v1/" + method, new FormUrlEncodedContent(
				fields.Select(f => new KeyValuePair<string, string>(f.key, f.value)))).GetAwaiter().GetResult();

		static string Text(HttpResponseMessage response) => response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

		/// <summary>Posts the way ScoreoidManager does (query encrypted into "s") and decrypts the answer.</summary>
		static JsonElement Call(ScoreServer server, string method, string query, params (string, string)[] fields)
		{
			var s = Crypto.Encrypt("api_key=KEY&response=json&" + query);
			var response = Post(server, method, fields.Append(("game_id", "GAME")).Append(("s", s)).ToArray());
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return JsonDocument.Parse(Crypto.Decrypt(Text(response))).RootElement;
		}

		static ScoreServer Start(params string[] lines)
		{
			var file = Path.GetTempFileName();
			File.WriteAllLines(file, lines);
			try { return new ScoreServer(ScoreServer.FreePort(), file); }
			finally { File.Delete(file); }
		}

		static string User(string name) => "username=" + Uri.EscapeDataString(name);

		[Fact]
		public void RankCountsOnlyStrictlyBetterPlayers()
		{
			using var server = Start("ANN 50", "BOB 80", "JO ZED 80", "DAN 20");
			foreach (var (name, rank, score) in new[] { ("BOB", "1", "80"), ("JO ZED", "1", "80"), ("ANN", "3", "50"), ("DAN", "4", "20") })
			{
				var player = Call(server, "getPlayer", User(name))[0].GetProperty("Player");
				Assert.Equal((name, rank, score), (player.GetProperty("username").GetString(),
					player.GetProperty("rank").GetString(), player.GetProperty("best_score").GetString()));
			}
			Assert.Equal("Player not found", Call(server, "getPlayer", User("NOBODY")).GetProperty("error").GetString());
		}

		[Fact]
		public void GetPlayersGivesTheAskedSliceInScoreOrder()
		{
			using var server = Start("E 10", "A 50", "C 30", "B 30", "D 40");
			string[] Slice(string limit) => Call(server, "getPlayers", "", ("order_by", "score"), ("order", "desc"), ("limit", limit))
				.EnumerateArray().Select(p => p.GetProperty("Player").GetProperty("username").GetString()
					+ ":" + p.GetProperty("Player").GetProperty("best_score").GetString()).ToArray();
			Assert.Equal(new[] { "A:50", "D:40", "B:30", "C:30", "E:10" }, Slice("1,100"));
			Assert.Equal(new[] { "D:40", "B:30", "C:30" }, Slice("2,4"));
			Assert.Equal(new[] { "C:30", "E:10" }, Slice("4,10"));
			Assert.Empty(Slice("6,10"));
		}

		[Fact]
		public void CreateScoreKeepsTheBetterScoreAndDeletePlayerRemoves()
		{
			using var server = Start("OLD 70");
			foreach (var (score, best) in new[] { (40, 40), (25, 40), (90, 90) })
			{
				Assert.True(Call(server, "createScore", User("NEW ONE") + "&score=" + score).TryGetProperty("success", out _));
				Assert.Equal(best, server.Players["NEW ONE"]);
			}
			Call(server, "createScore", User("OLD") + "&score=60");
			Assert.Equal(70, server.Players["OLD"]);

			Assert.True(Call(server, "deletePlayer", User("NEW ONE")).TryGetProperty("success", out _));
			Assert.Equal(new[] { "OLD" }, server.Players.Keys);
			Assert.True(Call(server, "deletePlayer", User("NEW ONE")).TryGetProperty("error", out _));
			Assert.Equal("1", Call(server, "getPlayer", User("OLD"))[0].GetProperty("Player").GetProperty("rank").GetString());
		}
	}
}
