// Stand-in for the Unity engine, which can't be had here. It holds only the members that the game's
// scripts call, and a Host that plays the engine's part: scene loading, the frame loop, input, sphere
// colliders and triggers, and navigation on open flat ground. Nothing is rendered and no sound is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new();
		internal static readonly HashSet<KeyCode> held = new(), down = new();
		internal static bool loading;
		static HashSet<(Collider, Collider)> touching = new();

		/// <summary>Clears the scene and builds the next one as a scene file would: objects and inspector values first, then they wake.</summary>
		public static void LoadScene(Action build)
		{
			Clear();
			loading = true;
			build();
			loading = false;
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy) foreach (var b in g.behaviours) Wake(b);
		}
		public static void Clear() { objects.Clear(); invokes.Clear(); touching.Clear(); held.Clear(); down.Clear(); }
		public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
		public static void Release(KeyCode key) => held.Remove(key);
		public static void Run(float seconds, float dt = 0.02f) { for (int i = (int)MathF.Round(seconds / dt); i > 0; i--) Step(dt); }

		/// <summary>One frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (var b in Live()) if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Send("Start"); }
			foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) b.Send("Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.target.gameObject.destroyed) i.target.Send(i.method);
			}
			foreach (var c in Active().SelectMany(g => g.comps).ToList()) c.Step();
			Triggers();
			foreach (var b in Live()) if (b.isActiveAndEnabled) b.Send("OnGUI");
			foreach (var g in objects.Where(g => g.destroyAt >= 0 && g.destroyAt <= Time.time).ToList()) Remove(g);
			down.Clear();
		}
		internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);
		static List<Behaviour> Live() => Active().SelectMany(g => g.behaviours).ToList();
		internal static IEnumerable<Collider> Colliders() => Active().SelectMany(g => g.comps.OfType<Collider>());
		static void Remove(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (var c in g.transform.children) Remove(c.gameObject);
		}
		internal static void Wake(Behaviour b)
		{
			if (!b.awake) { b.awake = true; b.Send("Awake"); }
			if (b.enabled && !b.enabledSent) { b.enabledSent = true; b.Send("OnEnable"); }
		}
		static void Triggers()
		{
			var cs = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					now.Add((a, b));
					// Trigger messages reach both objects without either needing a Rigidbody, and
					// only OnTriggerEnter is sent. Unity, by contrast, needs a Rigidbody on one
					// side and also sends OnTriggerStay and OnTriggerExit.
					if ((a.isTrigger || b.isTrigger) && !touching.Contains((a, b)))
					{
						foreach (var s in a.gameObject.behaviours) s.Send("OnTriggerEnter", b);
						foreach (var s in b.gameObject.behaviours) s.Send("OnTriggerEnter", a);
					}
				}
			touching = now;
		}
	}

	public class Object
	{
		public string name;
		/// <summary>
		/// Only a GameObject is destroyed here, and a component passed in is ignored. Unity, by
		/// contrast, removes that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) { if (obj is GameObject g) g.destroyAt = Time.time + t; }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ((GameObject)original).Copy(position, rotation);
		public static T FindObjectOfType<T>() => Host.Active().SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> comps = new();
		internal bool self = true, destroyed;
		internal float destroyAt = -1;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = Add(new Transform());
			Host.objects.Add(this);
		}
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal Behaviour[] behaviours => comps.OfType<Behaviour>().ToArray();
		T Add<T>(T c) where T : Component { c.gameObject = this; comps.Add(c); return c; }
		public T AddComponent<T>() where T : Component, new()
		{
			var c = Add(new T());
			if (!Host.loading && activeInHierarchy && c is Behaviour b) Host.Wake(b);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		/// <summary>The object's own components, then its children's in order, inactive ones too.</summary>
		public T[] GetComponentsInChildren<T>() => comps.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public static GameObject Find(string name) => Host.Active().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (!Host.loading && was != activeInHierarchy) Activate(value);
		}
		void Activate(bool on)
		{
			foreach (var b in behaviours)
				if (on) Host.Wake(b);
				else if (b.enabledSent) { b.enabledSent = false; b.Send("OnDisable"); }
			foreach (var c in transform.children.ToArray()) if (c.gameObject.self) c.gameObject.Activate(on);
		}
		internal GameObject Copy(Vector3 position, Quaternion rotation)
		{
			// The clone is always active and takes no children. Unity's Instantiate, by contrast,
			// copies the active state and the whole hierarchy.
			var g = new GameObject(name + "(Clone)") { tag = tag };
			g.transform.position = position;
			g.transform.rotation = rotation;
			foreach (var c in comps.Where(c => c is not Transform)) g.Add(c.Clone());
			foreach (var b in g.behaviours) Host.Wake(b);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		internal virtual void Step() { }
		internal Component Clone()
		{
			var c = (Component)MemberwiseClone();
			if (c is Behaviour b) b.awake = b.started = b.enabledSent = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awake, started, enabledSent;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
		/// <summary>Calls the engine message (Start, Update, OnTriggerEnter, an Invoke's method …) if this script has it.</summary>
		internal void Send(string message, params object[] args)
		{
			var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// A method name the script lacks is silently skipped when the call comes due. Unity, by
		/// contrast, logs an error.
		/// </summary>
		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new();
		public Transform parent { get; private set; }
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
		}
		/// <summary>Turns by Euler degrees in local space.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 forward => new(0, 0, 1);
		public static Vector3 left => new(-1, 0, 0);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		/// <summary>Turns a toward b as directions and blends their lengths.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float dot = Math.Clamp(Dot(a.normalized, b.normalized), -1, 1);
			var across = (b.normalized - a.normalized * dot).normalized;
			if (across.magnitude == 0) return a + (b - a) * t;
			float angle = MathF.Acos(dot) * t;
			return (a.normalized * MathF.Cos(angle) + across * MathF.Sin(angle)) * (a.magnitude + (b.magnitude - a.magnitude) * t);
		}
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new(0, 0, 0, 1);
		/// <summary>Z, then X, then Y, as the engine turns.</summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
		static Quaternion Axis(Vector3 a, float degrees)
		{
			float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
			return new(a.x * s, a.y * s, a.z * s, MathF.Cos(half));
		}
		public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new(r.x, r.y, r.z);
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, wa = 1 - t, wb = t;
			if (d < 0) { d = -d; b = new(-b.x, -b.y, -b.z, -b.w); }
			if (d < 0.9995f)
			{
				float angle = MathF.Acos(d), s = MathF.Sin(angle);
				wa = MathF.Sin((1 - t) * angle) / s;
				wb = MathF.Sin(t * angle) / s;
			}
			return new(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}
	}

	public record struct Color(float r, float g, float b, float a = 1)
	{
		public static Color white => new(1, 1, 1);
		public static Color green => new(0, 1, 0);
		public static Color blue => new(0, 0, 1);
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Random
	{
		static readonly System.Random rng = new();
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new(Next(), Next(), Next()); while (v.magnitude > 1);
				return v;
			}
		}
		static float Next() => (float)rng.NextDouble() * 2 - 1;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { R, Mouse0 }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept for the process's life, across scenes.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new();
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public class Texture : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		/// <summary>The file under the Resources folder beside the build, whatever its extension; null when absent.</summary>
		public static Object Load(string path)
		{
			var dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			return Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0 ? new Texture { name = path } : null;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080 here. Unity, by contrast, reports the actual screen or
		/// window size.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class GUI
	{
		public static int draws;
		public static Rect lastRect;
		public static Texture lastTexture;
		public static void DrawTexture(Rect position, Texture image) { draws++; lastRect = position; lastTexture = image; }
	}

	public class Light : Behaviour { }

	public class Animator : Behaviour
	{
		public float speed = 1;
		public readonly Dictionary<string, object> parameters = new();
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public readonly List<AudioClip> played = new();
		public void Play() => played.Add(clip);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		/// <summary>One fixed step of 0.02 s of the force.</summary>
		public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
		/// <summary>
		/// The body moves only by its velocity, with no gravity. In Unity, by contrast, a Rigidbody
		/// falls under gravity by default.
		/// </summary>
		internal override void Step() => transform.position += velocity * Time.deltaTime;
	}

	/// <summary>Every collider is a sphere.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest collider that the segment enters; one it starts inside is passed over.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float best = float.MaxValue;
			var d = end - start;
			foreach (var c in Host.Colliders())
			{
				var m = start - c.transform.position;
				float a = Vector3.Dot(d, d), b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - c.radius * c.radius, disc = b * b - a * q;
				if (q <= 0 || disc < 0) continue;
				float t = (-b - MathF.Sqrt(disc)) / a;
				if (t >= 0 && t <= 1 && t < best) { best = t; hitInfo.collider = c; }
			}
			return hitInfo.collider != null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored here. Unity, by contrast, adds that component when the
		/// script is added.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}
