// A plain stand-in for the Unity engine: just what the game's scripts and the example call.
// Physics is not simulated (the host reports contacts) and sound is only recorded.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Destroys at once, unlike Unity, which finishes destruction after the current Update
		/// loop; only a GameObject is accepted here.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			obj.destroyed = true;
			Engine.scene.Remove(obj);
		}

		/// <summary>
		/// Returns nothing, unlike Unity, which returns the clone.
		/// </summary>
		public static void Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
			foreach (var c in original.components.Where(c => c is not Transform))
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (var c in copy.components)
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) is object v && map.TryGetValue(v, out var own))
						f.SetValue(c, own);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.scene.Add(copy);
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.scene.Where(Engine.Live).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		public string name, tag;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			// A new object joins the scene only while a scene builds, unlike Unity, which always
			// puts it in the active scene.
			if (SceneManager.building) Engine.scene.Add(this);
		}

		public bool CompareTag(string t) => tag == t;
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && Engine.Live(g));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public bool CompareTag(string t) => gameObject.CompareTag(t);
	}

	public class MonoBehaviour : Component
	{
		internal int state; // 1 awake, 2 started

		internal void Send(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		/// <summary>
		/// Engine.Frame resumes each routine once per frame whatever it yields, unlike Unity, which
		/// honours yield instructions such as WaitForSeconds.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.routines.Add((this, routine));
		}
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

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

		public void SetParent(Transform p)
		{
			var (pos, rot) = (position, rotation);
			parent = p;
			(position, rotation) = (pos, rot);
		}

		public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 position => transform.position;
		public Quaternion rotation => transform.rotation;
		/// <summary>
		/// Moves at once, unlike Unity, which applies MovePosition in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
	}

	public class Collider : Component { }
	public class SphereCollider : Collider { }
	public class Camera : Component { }
	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => ((N.Vector3)(a - b)).Length();
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		N.Quaternion q;
		Quaternion(N.Quaternion q) => this.q = q;
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

		// z first, then x, then y, as Unity turns
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var z = N.Vector3.Normalize(forward);
			var x = N.Vector3.Normalize(N.Vector3.Cross(up, z));
			var y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f)));
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
	}

	public static class Mathf
	{
		public const float Deg2Rad = System.MathF.PI / 180f;
		/// <summary>
		/// System.Math.Clamp throws when min &gt; max, unlike Unity's Mathf.Clamp.
		/// </summary>
		public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
		public static float Abs(float f) => System.MathF.Abs(f);
	}

	public static class Random
	{
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(R(), R(), R()); while (Vector3.Distance(v, default) > 1f);
				return v;
			}
		}

		static float R() => System.Random.Shared.NextSingle() * 2f - 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.Error.WriteLine(message);
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public const float fixedDeltaTime = 0.02f;
		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public enum KeyCode { E, P, R }

	// the host sets them for one frame
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static float mouseX, mouseY;
		/// <summary>
		/// Any other axis name gives mouseY, unlike Unity, which throws for an axis that isn't set
		/// up.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : mouseY;
		/// <summary>
		/// True only on the frame the host sets it, unlike Unity's GetKey, which stays true while
		/// the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState;
	}

	public static class Application
	{
		public static bool hasQuit;
		public static void Quit() => hasQuit = true;
	}

	// What the engine does between the host and the scripts: the scene, frames and trigger contacts.
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour b, IEnumerator e)> routines = new List<(MonoBehaviour, IEnumerator)>();

		internal static bool Live(GameObject g) => g != null && g.activeSelf && (g.transform.parent == null || Live(g.transform.parent.gameObject));

		internal static void Advance(MonoBehaviour[] live, int state, string method)
		{
			foreach (var b in live.Where(b => b.state == state))
			{
				b.state++;
				b.Send(method);
			}
		}

		// One frame of Time.fixedDeltaTime seconds.
		public static void Frame()
		{
			var live = Object.FindObjectsOfType<MonoBehaviour>();
			Advance(live, 0, "Awake");
			Advance(live, 1, "Start");
			if (Time.timeScale > 0f) Call(live, "FixedUpdate");
			Call(live, "Update");
			routines.RemoveAll(r => !Live(r.b.gameObject) || !r.e.MoveNext());
			Input.keys.Clear();
			Input.mouseX = Input.mouseY = 0f;
			SceneManager.LoadPending();
		}

		static void Call(MonoBehaviour[] live, string method)
		{
			foreach (var b in live)
				if (Live(b.gameObject)) b.Send(method);
		}

		// other's collider enters or leaves trigger's trigger, as physics would report it
		public static void Contact(GameObject trigger, GameObject other, bool enter)
		{
			if (Time.timeScale == 0f) return;
			foreach (var b in trigger.components.OfType<MonoBehaviour>())
				b.Send(enter ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
		}
	}
}
