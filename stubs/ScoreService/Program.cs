// Stand-in for the online score service that src/ScoreoidManager.cs and src/AlphaValidation.cs call: an HTTP
// server on 127.0.0.1 that takes the forms they POST to <base>/v1/<method> and keeps the players in memory.
// getPlayer, getPlayers, createScore and deletePlayer read the DES-encrypted field "s" (Crypto) and answer
// encrypted JSON; getBestScores, the alpha check, answers plain JSON and always refuses.
// Run: dotnet run --project stubs/ScoreService -- PORT [PLAYERS-FILE]   (players file: one "NAME SCORE" a line)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ScoreService
{
	public sealed class ScoreServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, int> players = new Dictionary<string, int>(StringComparer.Ordinal);

		/// <summary>Loads the players file, if any, and starts listening at once.</summary>
		public ScoreServer(int port, string playersFile = null)
		{
			if (playersFile != null) Load(playersFile);
			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "ScoreServer" }.Start();
		}

		public string Url { get; }

		/// <summary>A snapshot copy.</summary>
		public IReadOnlyDictionary<string, int> Players { get { lock (players) return new Dictionary<string, int>(players); } }

		public void Dispose() => listener.Close();

		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			try { return ((IPEndPoint)probe.LocalEndpoint).Port; }
			finally { probe.Stop(); }
		}

		/// <summary>Lines "NAME SCORE"; the name is everything before the last space. Blank lines are skipped.</summary>
		void Load(string path)
		{
			foreach (var line in File.ReadLines(path).Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				int cut = line.LastIndexOfAny(new[] { ' ', '\t' });
				if (cut <= 0 || !int.TryParse(line.Substring(cut + 1), out int score))
					throw new FormatException(path + ": expected \"NAME SCORE\", not \"" + line + "\"");
				players[line.Substring(0, cut).TrimEnd()] = score;
			}
		}

		void Accept()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; } // closed by Dispose
				Task.Run(() => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			int status = 200;
			string body;
			try
			{
				var form = Fields(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
				string path = context.Request.Url.AbsolutePath, method = path.StartsWith("/v1/") ? path.Substring(4) : path;
				var query = form.TryGetValue("s", out var s) ? Fields(Crypto.Decrypt(s)) : new Dictionary<string, string>();
				query.TryGetValue("username", out var name);
				Console.WriteLine(method + (name == null ? "" : " " + name));
				if (method == "getBestScores") body = "[{\"Score\":{\"score\":\"0\"}}]"; // the alpha check: refused, the client wants "1"
				else lock (players) body = Crypto.Encrypt(Answer(method, name, query.GetValueOrDefault("score"), form.GetValueOrDefault("limit")));
			}
			catch (Exception e) { (status, body) = (400, "Bad request: " + e.Message); Console.WriteLine(body); }
			var bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			try { context.Response.OutputStream.Write(bytes, 0, bytes.Length); context.Response.Close(); }
			catch (Exception) { context.Response.Abort(); }
		}

		/// <summary>The JSON answer of one of the four encrypted methods; called under the lock.</summary>
		string Answer(string method, string name, string score, string limit)
		{
			if (method == "getPlayers")
			{
				var order = Order();
				var range = limit.Split(',');
				int from = Math.Max(int.Parse(range[0]), 1), to = Math.Min(int.Parse(range[1]), order.Count);
				var slice = order.Skip(from - 1).Take(Math.Max(0, to - from + 1));
				return JsonSerializer.Serialize(slice.Select(p => new { Player = new { username = p.Key, best_score = p.Value.ToString() } }));
			}
			if (method == "createScore")
			{
				int value = int.Parse(score);
				players[name] = players.TryGetValue(name, out int old) ? Math.Max(old, value) : value;
				return JsonSerializer.Serialize(new { success = "The score has been saved" });
			}
			if (!players.TryGetValue(name, out int best)) return Error("Player not found");
			if (method == "deletePlayer")
			{
				players.Remove(name);
				return JsonSerializer.Serialize(new { success = "The player has been deleted" });
			}
			int rank = 1 + Order().FindIndex(p => p.Key == name); // the place in getPlayers' order, from 1 as its limit counts
			return JsonSerializer.Serialize(new[] { new { Player = new { username = name, rank = rank.ToString(), best_score = best.ToString() } } });
		}

		/// <summary>The served order: by score, highest first, then by name.</summary>
		List<KeyValuePair<string, int>> Order() =>
			players.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();

		static string Error(string message) => JsonSerializer.Serialize(new { error = message });

		/// <summary>Splits "a=1&amp;b=2" into decoded fields; a later field replaces an earlier one.</summary>
		static Dictionary<string, string> Fields(string text) =>
			text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2))
				.GroupBy(kv => WebUtility.UrlDecode(kv[0]))
				.ToDictionary(g => g.Key, g => WebUtility.UrlDecode(g.Last().ElementAtOrDefault(1) ?? ""));
	}

	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out int port))
			{
				Console.Error.WriteLine("usage: ScoreService PORT [PLAYERS-FILE]");
				return 2;
			}
			ScoreServer server;
			try { server = new ScoreServer(port, args.Length > 1 ? args[1] : null); }
			catch (Exception e) when (e is IOException || e is FormatException || e is HttpListenerException)
			{
				Console.Error.WriteLine("ScoreService: " + e.Message);
				return 1;
			}
			Console.WriteLine("Score service listening on " + server.Url + " with " + server.Players.Count + " players");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
