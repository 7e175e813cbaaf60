// A plain stand-in of the Unity engine, which is not on these machines: only the members that the
// game's scripts call, doing their plain work. No physics, rendering, sound or animation playback;
// Engine holds the frame loop that calls the scripts the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine { public IEnumerator body; public float resumeAt; }

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static float clock;

		internal static void Add(MonoBehaviour behaviour) { behaviours.Add(behaviour); }

		/// Starts a new scene: every behaviour and coroutine of the last one is forgotten.
		public static void NewScene()
		{
			behaviours.Clear();
			routines.Clear();
		}

		/// One frame of the given length: Awake and Start for new behaviours, then Update,
		/// coroutines and OnGUI, each on enabled behaviours of active objects.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			clock += seconds;
			MonoBehaviour[] all = behaviours.ToArray();
			// Awake waits for the next frame here and needs an enabled behaviour; Unity runs it
			// inside AddComponent on an active object, even when the script is disabled.
			foreach (MonoBehaviour b in all.Where(b => !b.awoken && Live(b)))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in all.Where(b => b.awoken && !b.started && Live(b)))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in all.Where(b => b.started))
				Call(b, "Update");
			// Coroutines belong to no behaviour here, so disabling or deactivating their object
			// does not stop them, unlike Unity.
			foreach (Routine r in routines.Where(r => clock >= r.resumeAt).ToArray())
				Step(r);
			foreach (MonoBehaviour b in all.Where(b => b.started))
				Call(b, "OnGUI");
		}

		static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static void Call(MonoBehaviour b, string method)
		{
			if (Live(b))
				b.GetType().GetMethod(method, Flags, Type.EmptyTypes)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void Invoke(MonoBehaviour b, string method, object value)
		{
			// A missing method is skipped silently; Unity's SendMessage by default logs an error
			// when no receiver has it.
			b.GetType().GetMethod(method, Flags)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
		}

		/// Runs the coroutine to its next yield; a WaitForSeconds holds it that long.
		internal static void Step(IEnumerator body) { Step(new Routine { body = body }); }

		static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext())
				return;
			r.resumeAt = clock + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
			routines.Add(r);
		}
	}

	public class Object
	{
		/// <summary>
		/// Only null is false here; Unity also treats destroyed objects as false.
		/// </summary>
		public static implicit operator bool(Object o) { return o is not null; }
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public HingeJoint hingeJoint => GetComponent<HingeJoint>();

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Engine.Add(behaviour);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// This object first, then its children depth-first.
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				found ??= child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// Calls the method on every behaviour of this object that has it.
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				Engine.Invoke(behaviour, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	/// World position and rotation only: children do not move with their parent.
	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>
		/// Matches a direct child's name only; Unity's Find also takes slash-separated paths.
		/// </summary>
		public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// Runs the coroutine to its first yield at once; the frame loop goes on with it.
		public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }
	}

	public class Rigidbody : Component { public Vector3 velocity; }
	public class HingeJoint : Component { public Rigidbody connectedBody; }
	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class AudioSource : Behaviour { }
	public class Renderer : Component { public Material material = new Material(); }
	/// <summary>
	/// color is a field here, so setting color.a changes the material in place; in Unity color is a
	/// property that returns a copy.
	/// </summary>
	public class Material : Object { public Color color = Color.white; }
	public class Texture2D : Object { }

	/// Records what is set; nothing is played.
	public class Animation : Behaviour, IEnumerable
	{
		public List<AnimationState> states = new List<AnimationState>();
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public class AnimationState { public float time, speed = 1, length; }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class SerializeField : Attribute { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }

		/// Unsigned, in degrees.
		public static float Angle(Vector3 a, Vector3 b)
		{
			float lengths = a.magnitude * b.magnitude;
			if (lengths == 0)
				return 0;
			return (float)Math.Acos(Mathf.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / lengths, -1, 1)) / Mathf.Deg2Rad;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static float Distance(Vector2 a, Vector2 b) { return Vector3.Distance(a, b); }
		public static float Angle(Vector2 a, Vector2 b) { return Vector3.Angle(a, b); }
	}

	public struct Quaternion
	{
		System.Numerics.Quaternion q;

		public static Quaternion identity => new Quaternion { q = System.Numerics.Quaternion.Identity };

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			System.Numerics.Vector3 unit = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(axis.x, axis.y, axis.z));
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromAxisAngle(unit, angle * Mathf.Deg2Rad) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }

		public static Vector3 operator *(Quaternion a, Vector3 v)
		{
			System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 center => new Vector2(x + width / 2, y + height / 2);

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1, 1);
	}

	/// Only the rotation set around a pivot; nothing is drawn with it.
	public struct Matrix4x4
	{
		public float angle;
		public Vector2 pivot;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		/// <summary>
		/// A fixed tolerance of 1e-6; Unity's grows with the size of the values.
		/// </summary>
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-6f; }
		public static float MoveTowards(float current, float target, float maxDelta) { return current + Math.Clamp(target - current, -maxDelta, maxDelta); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// Set by whoever plays the part of the touch screen.
	public static class Input { public static Touch[] touches = new Touch[0]; }
	/// <summary>
	/// Fixed at 1080, so Menu.getScale gives 1; Unity reports the real screen height.
	/// </summary>
	public static class Screen { public static int height = 1080; }
	public static class Time { public static float deltaTime; }

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// The max is left out.
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key) { return ints.GetValueOrDefault(key); }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	/// Keeps what OnGUI sets; no renderer draws it.
	public static class GUI
	{
		public static Matrix4x4 matrix;
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			// Only adds to an angle and keeps the last pivot; Unity multiplies the whole GUI
			// matrix by a rotation about the pivot.
			GUI.matrix = new Matrix4x4 { angle = GUI.matrix.angle + angle, pivot = pivot };
		}
	}
}
