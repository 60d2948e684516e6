// Stand-in for the Unity engine's value types and services (UnityEngine 4.x): vectors, colours, maths,
// time, random, player prefs in a file, logging, quitting, and WWW over real HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		internal N.Vector3 Numerics => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		/// <summary>The turn about the view axis, in degrees from 0 to 360.</summary>
		public float roll { get { var u = this * Vector3.up; return (MathF.Atan2(-u.x, u.y) * Mathf.Rad2Deg + 360f) % 360f; } }
		public static Quaternion Euler(Vector3 e) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
		public static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)));
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = N.Vector3.Normalize(forward.Numerics);
			var up = MathF.Abs(f.Y) > 0.999f ? N.Vector3.UnitZ : N.Vector3.UnitY;
			var right = N.Vector3.Normalize(N.Vector3.Cross(up, f));
			var m = new N.Matrix4x4(right.X, right.Y, right.Z, 0, N.Vector3.Cross(f, right).X, N.Vector3.Cross(f, right).Y, N.Vector3.Cross(f, right).Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(m));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(N.Quaternion.Concatenate(b.q, a.q));
		public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numerics, a.q));
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public bool Intersects(Bounds o) =>
			Math.Abs(center.x - o.center.x) <= extents.x + o.extents.x &&
			Math.Abs(center.y - o.center.y) <= extents.y + o.extents.y &&
			Math.Abs(center.z - o.center.z) <= extents.z + o.extents.z;
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	/// <summary>A seeded sequence: GAME_SEED may change the seed, so the same commands give the same run.</summary>
	public static class Random
	{
		/// <summary>
		/// The sequence starts from seed 1 unless GAME_SEED parses as an integer, so it repeats
		/// from one run to the next. Unity seeds its generator differently on each start.
		/// </summary>
		static readonly System.Random rng = new System.Random(int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out var s) ? s : 1);
		public static int Range(int min, int max) => max <= min ? min : min + rng.Next(max - min);
	}

	public static class Time
	{
		public const float frameTime = 1f / 60f;
		static float scale = 1f;
		public static float timeScale
		{
			get => scale;
			set { if (scale != value) Engine.Say("Time scale " + value.ToString(CultureInfo.InvariantCulture)); scale = value; }
		}
		/// <summary>
		/// deltaTime here is always 1/60 of a second times timeScale, however long the frame really
		/// took, and targetFrameRate has no effect. Unity measures each frame's real time.
		/// </summary>
		public static float deltaTime => frameTime * scale;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; private set; }
		internal static void Advance() { time += deltaTime; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Say("Log: " + message); }
		public static void LogError(object message) { Engine.Say("Error: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Quitting here only sets Engine.quit and prints once, and nothing stops running, whereas
		/// Unity ends the player.
		/// </summary>
		public static void Quit() { if (!Engine.quit) Engine.Say("Quit"); Engine.quit = true; }
	}

	public static class Screen { public static bool showCursor = true; }

	public static class QualitySettings
	{
		public static int level = 3;
		public static int GetQualityLevel() => level;
	}

	public static class RenderSettings { public static Color fogColor; }

	public static class GUI
	{
		internal static readonly List<string> texts = new List<string>();
		public static IReadOnlyList<string> Texts => texts;
		public static string TextArea(Rect position, string text) { texts.Add(text); return text; }
	}

	public sealed class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Kept in a file (GAME_PREFS names it, else game.prefs here), so values last between starts.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string Path => Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (var line in File.ReadAllLines(Path).Select(l => l.Split('\t')).Where(p => p.Length == 2))
						values[line[0]] = line[1];
				return values;
			}
		}

		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value)); }
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
		public static float GetFloat(string key) =>
			Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>
	/// A real HTTP POST of the form, made when the object is made. SCORE_SERVICE_URL, when set, takes the
	/// place of the score service's address.
	/// </summary>
	public class WWW
	{
		const string ServiceAddress = "https://api.scoreoid.com";
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty, error;

		/// <summary>
		/// The constructor blocks until the response arrives or the ten-second timeout passes, so
		/// there is nothing to wait for. Unity's WWW starts the request and finishes it over later
		/// frames.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			var service = Environment.GetEnvironmentVariable("SCORE_SERVICE_URL");
			if (!string.IsNullOrEmpty(service) && url.StartsWith(ServiceAddress)) url = service.TrimEnd('/') + url.Substring(ServiceAddress.Length);
			try
			{
				using var response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}
}
