// Stand-in for the Unity engine: Input, Time, Screen, Debug, LayerMask, Resources, the attributes
// the scripts carry, and the host's side (EngineHost) that runs frames as Unity's player loop
// would. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] lastFrameButtons = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// Set by the host.
		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastFrameButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastFrameButtons[button]; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		// The host's side.
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void EndFrame() { Array.Copy(buttons, lastFrameButtons, buttons.Length); }

		internal static void Reset()
		{
			Array.Clear(buttons);
			Array.Clear(lastFrameButtons);
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		// A name that is not built in gets the next user layer, from 8 on.
		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int layer))
				layers[layerName] = layer = Math.Max(8, layers.Values.Max() + 1);
			return layer;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) { return registered.TryGetValue(path, out Object o) ? o : null; }

		// The host's side: registers a prefab under its path.
		public static void Register(string path, Object asset) { registered[path] = asset; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	/// <summary>
	/// The host's side, not Unity's API: runs frames and unloads the scene.
	/// </summary>
	public static class EngineHost
	{
		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();

		// One frame of dt seconds: Start before a behaviour's first Update, then Update,
		// LateUpdate, the frame's destroys, and Time moves on.
		public static void RunFrame(float dt)
		{
			Time.deltaTime = dt;
			foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
			{
				b.started = true;
				b.SendMessage("Start");
			}
			foreach (MonoBehaviour b in Running().ToList())
				if (Runs(b)) b.SendMessage("Update");
			foreach (MonoBehaviour b in Running().ToList())
				if (Runs(b)) b.SendMessage("LateUpdate");
			DestroyPending();
			Input.EndFrame();
			Time.time += dt;
		}

		// Forgets the whole scene, for tests.
		public static void Unload()
		{
			gameObjects.Clear();
			toDestroy.Clear();
			Input.Reset();
			Time.time = 0;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return gameObjects.ToList().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Runs);
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				if (obj is GameObject go)
				{
					go.transform.SetParent(null);
					DestroyTree(go);
				}
				else if (obj is Component c)
				{
					c.gameObject.components.Remove(c);
					DestroyComponent(c);
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (Component c in go.components) DestroyComponent(c);
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && b.awoken) b.SendMessage("OnDestroy");
			c.destroyed = true;
		}
	}
}
