// Stand-in for the Unity engine's built-in components and input (UnityEngine 4.x): renderers and
// materials, lights, cameras, particles, colliders, animations with events, and the input state
// that the host sets. No renderer is built: these hold values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; mainTextureOffset = source.mainTextureOffset; foreach (var p in source.floats) floats[p.Key] = p.Value; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0f;
	}

	/// <summary>Reading the material gives this renderer its own copy of a material that it shares, as the engine does.</summary>
	public class Renderer : Component
	{
		Material shared = new Material("Default");
		bool owned;
		public Material material
		{
			get { if (!owned) { shared = new Material(shared); owned = true; } return shared; }
			set { shared = value; owned = false; }
		}
	}

	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Light : Behaviour { public LightRenderMode renderMode; }

	public class Camera : Behaviour { public float fieldOfView = 60f; }

	public class TextMesh : Component
	{
		string value = string.Empty;
		public string text { get => value; set { if (this.value != value && gameObject.activeInHierarchy) Engine.Say(name + " = \"" + value + "\""); this.value = value; } }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float duration = 1f;
		internal float startTime;
		/// <summary>
		/// Alive here means fewer than duration seconds have passed since the object was last
		/// woken. Unity instead asks whether any particles remain or are still being emitted, so a
		/// looping system can differ.
		/// </summary>
		public bool IsAlive() => Time.time - startTime < duration;
	}

	public class Rigidbody : Component { }

	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		/// <summary>
		/// A plain Collider here is a point at the transform's position with no extents, unlike
		/// Unity, which gives the world box of the collider's shape.
		/// </summary>
		public virtual Bounds bounds => new Bounds { center = transform.position };
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Bounds { center = transform.TransformPoint(center), extents = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) };
			}
		}
	}

	/// <summary>A clip: a length, events (time, method name) and an optional curve given the clip's progress.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public readonly List<(float time, string method)> events = new List<(float, string)>();
		public Action<float> curve;
		public AnimationClip(string name, float length, params (float, string)[] events) { this.name = name; this.length = length; this.events.AddRange(events); }
	}

	/// <summary>Plays one clip at a time; as its time passes an event, the event is sent with SendMessage.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		AnimationClip playing;
		float time;

		public void AddClip(AnimationClip c) { clips[c.name] = c; if (clip == null) clip = c; }
		public AnimationClip GetClip(string clipName) => clips.TryGetValue(clipName, out var c) ? c : null;

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string clipName)
		{
			if (!clips.TryGetValue(clipName, out playing)) { Debug.LogError("The animation state " + clipName + " could not be played"); return false; }
			time = -1f;
			Engine.Say(name + " plays " + clipName);
			return true;
		}

		internal void Tick()
		{
			if (playing == null || !enabled) return;
			var c = playing;
			float from = time, to = Math.Max(time, 0f) + Time.deltaTime;
			time = to;
			c.curve?.Invoke(Mathf.Clamp01(c.length > 0 ? to / c.length : 1f));
			foreach (var e in c.events.Where(e => e.time > from && (e.time <= to || to >= c.length)).ToList())
			{
				if (playing != c) return;
				gameObject.SendMessage(e.method);
			}
			if (to >= c.length && playing == c) playing = null;
		}
	}

	public class Animator : Animation { }

	public enum TouchPhase { Began, Stationary }

	public struct Touch { public TouchPhase phase; }

	public enum KeyCode
	{
		Return, Escape, Space, A, B, D, S, W, Keypad0, Keypad1, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	/// <summary>The input state: keys, buttons, axes, mouse, touches and tilt, all set by the host.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool mouseButton;
		public static Vector3 acceleration;
		static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> lastButtons = new HashSet<string>();
		static bool lastMouse;

		internal static void EndFrame()
		{
			lastKeys.Clear(); lastKeys.UnionWith(keys);
			lastButtons.Clear(); lastButtons.UnionWith(buttons);
			lastMouse = mouseButton;
			for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { phase = TouchPhase.Stationary };
		}

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
		public static bool anyKeyDown => keys.Any(k => !lastKeys.Contains(k));
		/// <summary>The input manager's buttons that keys also press.</summary>
		static readonly Dictionary<string, KeyCode> bindings = new Dictionary<string, KeyCode> { { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow } };

		public static bool GetButton(string name) => buttons.Contains(name) || bindings.TryGetValue(name, out var key) && keys.Contains(key);
		/// <summary>
		/// Only buttons set by the host count here, so a bound key holds a button for GetButton but
		/// never makes it go down. In Unity a bound key triggers GetButtonDown as well.
		/// </summary>
		public static bool GetButtonDown(string name) => buttons.Contains(name) && !lastButtons.Contains(name);
		internal static bool ButtonUp(string name) => !buttons.Contains(name) && lastButtons.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton && !lastMouse;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}
}
