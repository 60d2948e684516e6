// Stand-in for the Unity engine's object model and player loop (UnityEngine 4.x): objects, components,
// messages, coroutines, Invoke, trigger overlaps and the frame order. Only what src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The running scene, its frames and the lines it shows a player.</summary>
	public static class Engine
	{
		public static Action<string> Output = Console.WriteLine;
		public static bool loading, quit;
		static bool silent;
		public static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Say(string line) { if (!silent) Output(line); }

		public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

		/// <summary>Builds a scene: fields are set by <paramref name="build"/>, then Awake and OnEnable go out.</summary>
		public static void Load(Action build)
		{
			loading = silent = true;
			try
			{
				build();
				loading = false;
				foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) if (o.activeInHierarchy) o.Wake();
			}
			finally { loading = silent = false; }
		}

		/// <summary>One frame of 1/60 s: triggers, Start, Update, Invoke, coroutines, LateUpdate, OnGUI.</summary>
		public static void Frame()
		{
			frame++;
			Time.Advance();
			GUI.texts.Clear();
			Physics();
			var all = Behaviours();
			foreach (var b in all) if (b.Live && b.enabled && !b.started) { b.started = true; b.Message("Start"); }
			foreach (var b in all) if (b.Live && b.enabled && b.started) b.Message("Update");
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.target.destroyed) i.target.Message(i.method);
			}
			foreach (var b in Behaviours()) b.RunCoroutines();
			foreach (var a in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animation>()).ToList()) a.Tick();
			foreach (var b in all) if (b.Live && b.enabled && b.started) b.Message("LateUpdate");
			foreach (var b in all) if (b.Live && b.enabled && b.started) b.Message("OnGUI");
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// Every overlapping pair gets OnTriggerEnter and then OnTriggerStay, with overlap judged
		/// by axis-aligned boxes and no collider marked as a trigger. Unity sends trigger messages
		/// only when one of the colliders is a trigger, and it sends OnTriggerExit when an overlap
		/// ends; this stub never sends OnTriggerExit.
		/// </summary>
		static void Physics()
		{
			var colliders = objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in colliders.Where(c => c.attachedRigidbody != null))
				foreach (var b in colliders)
				{
					if (a == b || (b.attachedRigidbody == a.attachedRigidbody) || now.Contains((b, a))) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			foreach (var pair in now)
			{
				string message = touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1)) ? "OnTriggerStay" : "OnTriggerEnter";
				Trigger(pair.Item1, pair.Item2, message);
				Trigger(pair.Item2, pair.Item1, message);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Trigger(Collider self, Collider other, string message)
		{
			if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			self.gameObject.Broadcast(message, other);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.Broadcast(message, other);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Say("Error: " + e.GetType().Name + ": " + e.Message + " (" + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
		}
	}

	internal class Invocation { public MonoBehaviour target; public string method; public float at; }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static Object FindObjectOfType(Type type) =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// Destruction happens at once here, but Unity waits until the end of the frame. Only a
		/// GameObject can be passed, because a component makes the cast throw; Unity would remove
		/// just that component.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			var go = (GameObject)o;
			if (go.activeInHierarchy && !go.quiet) Engine.Say(go.name + " hidden");
			foreach (var d in go.Hierarchy().ToList())
			{
				foreach (var b in d.components.OfType<MonoBehaviour>())
				{
					if (d.activeInHierarchy && b.enabled && b.awoken) b.Message("OnDisable");
					if (b.awoken) b.Message("OnDestroy");
				}
				d.destroyed = true;
				foreach (var x in d.components) x.destroyed = true;
				Engine.objects.Remove(d); d.inScene = false;
			}
			if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (Transform)Instantiate(original);
			copy.position = position;
			copy.rotation = rotation;
			return copy;
		}

		/// <summary>Clones the whole hierarchy into the scene, pointing references inside it at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			var root = Clone(original is Component oc ? oc.gameObject : (GameObject)original);
			if (root.activeInHierarchy && !Engine.loading) { Engine.Say(root.name + " shown"); root.Wake(); }
			return original is Component ? (Object)root.GetComponent(original.GetType()) : root;
		}

		internal static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<object, object>();
			var sources = source.Hierarchy().ToList();
			foreach (var s in sources)
			{
				// Each copy keeps its source's name, while Unity adds "(Clone)" to the name of the
				// instantiated root.
				var c = new GameObject(s.name, false) { tag = s.tag, quiet = s.quiet && s != source };
				c.active = s.active;
				map[s] = c;
				map[s.transform] = c.transform;
				c.transform.localPosition = s.transform.localPosition;
				c.transform.localRotation = s.transform.localRotation;
				c.transform.localScale = s.transform.localScale;
				foreach (var comp in s.components.Skip(1))
				{
					var n = (Component)Activator.CreateInstance(comp.GetType());
					n.gameObject = c;
					c.components.Add(n);
					map[comp] = n;
				}
			}
			foreach (var s in sources.Skip(1)) ((Transform)map[s.transform]).SetParent((Transform)map[s.transform.parent], false);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			foreach (var s in sources) { var c = (GameObject)map[s]; c.inScene = true; Engine.objects.Add(c); }
			return (GameObject)map[source];
		}

		/// <summary>
		/// Every instance field is copied, private or public, and a List or any other non-array
		/// object is shared by reference unless it is one of the cloned objects. Unity copies only
		/// serialized fields and gives the copy its own lists.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Behaviour)) continue;
					var v = f.GetValue(from);
					if (v is Array a && !(v is string))
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) { var e = copy.GetValue(i); if (e != null && map.TryGetValue(e, out var m)) copy.SetValue(m, i); }
						v = copy;
					}
					else if (v is Material mat) v = new Material(mat);
					else if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
					f.SetValue(to, v);
				}
			if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, quiet, inScene;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			this.inScene = inScene;
			if (inScene) Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Takes this hierarchy out of the scene so that it serves as a prefab.</summary>
		public GameObject MakePrefab()
		{
			foreach (var d in Hierarchy()) { Engine.objects.Remove(d); d.inScene = false; d.quiet = true; }
			return this;
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (var c in transform.children.ToList()) foreach (var d in c.gameObject.Hierarchy()) yield return d;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			var before = Hierarchy().Where(d => d.activeInHierarchy).ToList();
			active = value;
			if (!quiet && inScene) Engine.Say(name + (value ? " shown" : " hidden"));
			if (Engine.loading) return;
			if (value) Wake();
			else
				foreach (var d in before)
					foreach (var b in d.components.OfType<MonoBehaviour>())
					{
						b.StopAllCoroutines();
						if (b.enabled && b.awoken) b.Message("OnDisable");
					}
		}

		/// <summary>Awake for components not yet awoken, then OnEnable, over the active part of the hierarchy.</summary>
		internal void Wake()
		{
			var live = Hierarchy().Where(d => d.activeInHierarchy).ToList();
			foreach (var p in live.SelectMany(d => d.components.OfType<ParticleSystem>())) p.startTime = Time.time;
			var list = live.SelectMany(d => d.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in list) if (!b.awoken) { b.awoken = true; b.Message("Awake"); }
			foreach (var b in list) if (b.enabled && b.gameObject.activeInHierarchy) b.Message("OnEnable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b) { b.awoken = true; b.Message("Awake"); if (b.enabled) b.Message("OnEnable"); }
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public Component[] GetComponents() => components.ToArray();
		/// <summary>
		/// Components on inactive objects are included. Unity's GetComponentsInChildren without
		/// arguments returns only components on active objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class => Hierarchy().SelectMany(d => d.components.OfType<T>()).ToArray();

		public void SendMessage(string method) { SendMessage(method, null); }
		public void SendMessage(string method, object value)
		{
			if (!Broadcast(method, value)) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal bool Broadcast(string method, object value)
		{
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				found |= b.Message(method, value);
			return found;
		}

		/// <summary>Poses the object at a clip's time; the stand-in changes nothing a script reads.</summary>
		public void SampleAnimation(AnimationClip clip, float time) { }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component[] GetComponents() => gameObject.GetComponents();
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string method) { gameObject.SendMessage(method); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				OnEnabledChanged();
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && !Engine.loading)
					b.Message(value ? "OnEnable" : "OnDisable");
			}
		}
		internal virtual void OnEnabledChanged() { }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string name;
		internal bool stopped;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal bool Live => !destroyed && gameObject.activeInHierarchy;

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message method of this component if it has one; exceptions are logged as the engine does.</summary>
		internal bool Message(string name, object value = null)
		{
			var m = Find(GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var result = m.Invoke(this, ps.Length == 0 ? null : new[] { value });
				if (result is IEnumerator e) Run(e, name);
			}
			catch (Exception e) { Engine.Report(e); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Run(e, methodName);
		}

		Coroutine Run(IEnumerator e, string name)
		{
			var c = new Coroutine { name = name };
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in routines.Where(c => c.name == methodName)) c.stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in routines) c.stopped = true;
		}

		internal void RunCoroutines()
		{
			foreach (var c in routines.ToList())
			{
				if (!Live) return;
				if (!c.stopped && Engine.frame >= c.resumeFrame && Time.time >= c.resumeTime) Step(c);
			}
			routines.RemoveAll(c => c.stopped);
		}

		void Step(Coroutine c)
		{
			try
			{
				while (!c.stopped)
				{
					var top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						if (c.stack.Count == 0) { c.stopped = true; return; }
						continue;
					}
					c.resumeFrame = Engine.frame + 1;
					c.resumeTime = 0;
					// Only WaitForSeconds and a nested IEnumerator are understood. Any other
					// yielded value, including a Coroutine, resumes the routine on the next frame,
					// while Unity waits for a yielded Coroutine to finish.
					if (top.Current is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
					else if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
					return;
				}
			}
			catch (Exception e) { c.stopped = true; Engine.Report(e); }
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Invocation { target = this, method = methodName, at = Time.time + time });
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentField;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentField; set => SetParent(value); }

		/// <summary>Re-parents, by default keeping the world position and rotation, as the engine does.</summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var pos = position; var rot = rotation;
			if (parentField != null) parentField.children.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
			set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentField == null ? localRotation : parentField.rotation * localRotation;
			set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		/// <summary>
		/// Only a direct child whose name matches exactly is found. Unity also accepts a path of
		/// names separated by slashes.
		/// </summary>
		public Transform FindChild(string childName) => children.FirstOrDefault(c => c.name == childName);

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target)
		{
			var dir = target.position - position;
			if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
		}
	}
}
