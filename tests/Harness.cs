using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs the host on a list of commands in a fresh copy of the game's assemblies, as a new start of the
	/// program would (the scripts keep state in statics), with its own player prefs file.
	/// </summary>
	public sealed class Game
	{
		public string Output;
		public readonly string PrefsFile = Path.GetTempFileName();

		sealed class Fresh : AssemblyLoadContext
		{
			public Fresh() : base(true) { }
			protected override Assembly Load(AssemblyName name) =>
				name.Name is "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}

		/// <summary>Prefs given as "Key=Value" pairs; the scene leaves the alpha check out unless asked.</summary>
		public Game(params string[] prefs)
		{
			File.WriteAllLines(PrefsFile, prefs.Select(p => p.Replace('=', '\t')));
		}

		/// <summary>Scene settings, as environment variables, for the next plays.</summary>
		public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

		/// <summary>Commands whose line "#!", a comment to the host, first runs an action, e.g. to start the service.</summary>
		sealed class Commands : StringReader
		{
			readonly Action action;
			public Commands(string commands, Action action) : base(commands) { this.action = action; }
			public override string ReadLine() { var line = base.ReadLine(); if (line == "#!") action(); return line; }
		}

		public Game Play(string commands, string args = "main", string service = null, bool alphaCheck = false, Action action = null)
		{
			foreach (var name in new[] { "MULTIPLIER_OVERRIDE", "RIGGED_PATTERNS" })
				Environment.SetEnvironmentVariable(name, Settings.GetValueOrDefault(name));
			Environment.SetEnvironmentVariable("GAME_PREFS", PrefsFile);
			Environment.SetEnvironmentVariable("SCORE_SERVICE_URL", service ?? "http://127.0.0.1:9");
			var context = new Fresh();
			var run = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Program").GetMethod("Run");
			var output = new StringWriter();
			run.Invoke(null, new object[] { args.Split(' '), new Commands(commands, action), output, alphaCheck });
			context.Unload();
			Output = output.ToString();
			return this;
		}

		public Dictionary<string, string> Prefs =>
			File.ReadAllLines(PrefsFile).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);

		public string Pref(string key) => Prefs.TryGetValue(key, out var v) ? v : null;

		/// <summary>The lines of the output from the first one that contains <paramref name="mark"/>.</summary>
		public string After(string mark) { int i = Output.IndexOf(mark, StringComparison.Ordinal); Assert.True(i >= 0, "no \"" + mark + "\" in:\n" + Output); return Output.Substring(i); }

		/// <summary>Asserts that the lines appear in this order.</summary>
		public void Shows(params string[] lines)
		{
			string rest = Output;
			foreach (var line in lines)
			{
				int i = rest.IndexOf(line, StringComparison.Ordinal);
				Assert.True(i >= 0, "no \"" + line + "\" in order in:\n" + Output);
				rest = rest.Substring(i + line.Length);
			}
		}

		public int Count(string line) => Output.Split('\n').Count(l => l.TrimEnd() == line);

		/// <summary>Commands that sign in as the given name and wait for the title menu.</summary>
		public static string SignIn(string name = "alice") => "type " + name + "\nReturn\nwait 2.5\n";

		/// <summary>Commands that start a run from the title (tutorial played) and wait for the slam.</summary>
		public const string StartRun = "Return\nwait 1.5\nReturn\nwait 2\n";
	}
}
