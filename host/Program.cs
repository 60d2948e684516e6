// The start: plays the engine's part for the scripts in src/. It loads a scene built in code, runs the
// frames, takes the player's commands from stdin and prints what the screen shows and the speakers play.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The console entry point is the one run that keeps the alpha check in the scene.
	/// </summary>
	public static int Main(string[] args) => Run(args, Console.In, Console.Out, true);

	/// <summary>Runs a scene on the commands of <paramref name="input"/>; the tests leave the alpha check out.</summary>
	public static int Run(string[] args, TextReader input, TextWriter output, bool alphaCheck)
	{
		// Every Engine.Say line from here on goes to this writer.
		Engine.Output = output.WriteLine;
		// The first argument without a leading "--" names the scene, and main is the default;
		// --touch and --tilt may come anywhere. Build rejects unknown names with an
		// ArgumentException, which makes the exit code 2.
		try { Scene.Build(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "main", args.Contains("--touch"), args.Contains("--tilt"), alphaCheck); }
		catch (ArgumentException e)
		{
			output.WriteLine(e.Message + "; the scenes are main, demo, demo-menu, quickstart and blur");
			return 2;
		}
		// One frame runs before the first command is read, so even an immediate screen command
		// shows the scene after a frame.
		Frames(1);
		string line;
		// Reading stops at the end of input or as soon as a frame sets the quit flag.
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			// Everything after a # is a comment; runs of spaces collapse, and blank or
			// comment-only lines are skipped.
			var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// Bad numbers, unknown key names (Enum.Parse throws ArgumentException) and missing
			// words (IndexOutOfRangeException) print "Unknown command" and reading goes on; any
			// other exception ends the run.
			try { Command(words); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { output.WriteLine("Unknown command: " + line); }
		}
		output.Flush();
		return 0;
	}

	static void Frames(int count)
	{
		// Runs at least one frame even for a count of 0 or less, and stops early once the quit
		// flag is set.
		for (int i = 0; i < Math.Max(count, 1) && !Engine.quit; i++) Engine.Frame();
	}

	/// <summary>
	/// Turns seconds into frames at 60 per second: "0.5" gives 30, "0.01" rounds 0.6 up to 1, "0"
	/// gives 0, which Frames raises to 1, and a missing word gives 1.
	/// </summary>
	static int Seconds(string[] words, int index) =>
		words.Length > index ? (int)Math.Round(float.Parse(words[index], CultureInfo.InvariantCulture) * 60) : 1;

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait": Frames(Seconds(w, 1)); break;
			// Holds the axis for the given time, then zeroes it and runs one more frame so the
			// release is seen.
			case "axis":
				Input.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture);
				Frames(Seconds(w, 3));
				Input.axes[w[1]] = 0f;
				Frames(1);
				break;
			case "button":
			case "touch":
				// Several names joined by "+" are held together; "touch" is handled exactly like
				// "button".
				var names = w[1].Split('+');
				Input.buttons.UnionWith(names);
				Frames(Seconds(w, 2));
				Input.buttons.ExceptWith(names);
				Frames(1);
				break;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0);
				Frames(Seconds(w, 2));
				Input.acceleration = Vector3.zero;
				Frames(1);
				break;
			case "tap":
				// A tap is a single touch in its Began phase for one frame, then no touches for
				// one frame.
				Input.touches.Add(new Touch { phase = TouchPhase.Began });
				Frames(1);
				Input.touches.Clear();
				Frames(1);
				break;
			case "mouse":
				Input.mouseButton = true;
				Frames(1);
				Input.mouseButton = false;
				Frames(1);
				break;
			case "type":
				// Appends the remaining words, joined by single spaces, to the first selected
				// UIInput; with none selected, only the frame runs.
				var field = Engine.Objects.Select(o => o.GetComponent<UIInput>()).FirstOrDefault(i => i != null && i.isSelected);
				if (field != null) field.value += string.Join(" ", w.Skip(1));
				Frames(1);
				break;
			case "click":
				// Uses the first object with that exact name that has a UIButton; other objects
				// with the same name are ignored.
				var button = Engine.Objects.Where(o => o.name == w[1]).Select(o => o.GetComponent<UIButton>()).FirstOrDefault(b => b != null);
				if (button != null) button.Click();
				else Engine.Say("No button " + w[1]);
				Frames(1);
				break;
			case "screen":
				Display.Print();
				Frames(1);
				break;
			default:
				// Any other word is read as key names joined by "+" and parsed case-sensitively;
				// an unknown name throws ArgumentException before any key is pressed.
				var keys = w[0].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToList();
				Input.keys.UnionWith(keys);
				Frames(Seconds(w, 1));
				Input.keys.ExceptWith(keys);
				Frames(1);
				break;
		}
	}
}
