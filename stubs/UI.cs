// A plain stand-in for Unity's UI, TextMeshPro, events and scene loading: just what the game's scripts and the example call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		System.Action calls;
		public void AddListener(System.Action call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Component
	{
		float v;
		/// <summary>
		/// maxValue starts at 0 here, not Unity's 1, so value clamps to 0 until it is set.
		/// </summary>
		public float maxValue;
		public float value { get => v; set => v = Mathf.Clamp(value, 0f, maxValue); }
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// the host registers how each scene is built
		public static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		internal static bool building;
		static string active, pending;

		public static Scene GetActiveScene() => new Scene { name = active };
		public static void LoadScene(string name) => pending = name;

		internal static void LoadPending()
		{
			if (pending == null) return;
			foreach (var g in Engine.scene.ToArray()) Object.Destroy(g);
			(active, pending, building) = (pending, null, true);
			builders[active]();
			building = false;
			Engine.Advance(Object.FindObjectsOfType<MonoBehaviour>(), 0, "Awake");
		}
	}
}
