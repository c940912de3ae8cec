// Stand-in for the Unity engine: time, input, logging, level loading and the frame loop the start drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Space, LeftArrow, RightArrow, R }

	/// <summary>A frame lasts fixedDeltaTime; deltaTime and the clocks follow timeScale.</summary>
	public static class Time {
		public static float fixedDeltaTime => 0.02f;
		public static float deltaTime => fixedDeltaTime * timeScale;
		public static float timeScale { get; set; } = 1;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Input {
		public static bool GetKey(KeyCode key) => PlayerLoop.held.Contains(key) || PlayerLoop.pressed.Contains(key);
		public static bool GetKeyDown(KeyCode key) => PlayerLoop.pressed.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && PlayerLoop.click;
		public static float GetAxis(string axisName) => PlayerLoop.axes.TryGetValue(axisName, out float value) ? value : 0;
		public static Vector3 mousePosition => PlayerLoop.mouse;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		/// <summary>Empties the scene and builds the level again at the end of the frame.</summary>
		public static void LoadLevel(int index) {
			PlayerLoop.pendingLoad = index;
		}
	}

	/// <summary>
	/// Runs the game frame by frame: holds the scene, the level builder and the input for the next
	/// frame. Prefabs live outside the scene, so they are never found or updated.
	/// </summary>
	public static class PlayerLoop {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static int? pendingLoad;
		static Action<int> builder;

		public static int frame;
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool click, vr;
		public static Vector3 mouse, head;
		internal static Vector3 headOrigin;

		/// <summary>Sets time and input back to their first values and loads level 0.</summary>
		public static void Start(Action<int> levelBuilder) {
			builder = levelBuilder;
			frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
			held.Clear();
			pressed.Clear();
			axes.Clear();
			click = vr = false;
			mouse = new Vector3(400, 300, 0);
			head = headOrigin = Vector3.zero;
			Load(0);
		}

		static void Load(int index) {
			objects.Clear();
			destroyed.Clear();
			pendingLoad = null;
			Time.timeSinceLevelLoad = 0;
			builder(index);
		}

		public static GameObject Prefab(string name) {
			var prefab = new GameObject(name);
			objects.Remove(prefab);
			return prefab;
		}

		public static IEnumerable<GameObject> Active() {
			return objects.Where(o => o.activeSelf);
		}

		static List<MonoBehaviour> Scripts() {
			return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Frame() {
			for (var waiting = Scripts().FindAll(s => !s.started); waiting.Count > 0; waiting = Scripts().FindAll(s => !s.started)) {
				foreach (var script in waiting.Where(s => !s.awoken)) {
					script.awoken = true;
					script.Call("Awake");
				}
				foreach (var script in waiting) {
					script.started = true;
					script.Call("Start");
				}
			}
			foreach (var script in Scripts()) {
				if (script.gameObject.activeSelf) {
					script.Call("Update");
				}
			}
			objects.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			if (pendingLoad is int index) {
				Load(index);
			}
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			pressed.Clear();
			click = false;
			frame++;
		}
	}
}
