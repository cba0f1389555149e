// Stand-in for the Unity engine: the members that src/ calls, and PlayerLoop, through which the host runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate (Object original) {
			var prefab = (GameObject)original;
			// The clone keeps the prefab's name, where Unity appends (Clone), and gets a fresh
			// Transform instead of the prefab's position.
			var clone = new GameObject (prefab.name);
			foreach (var component in prefab.components) {
				var copy = (Component)component.MemberwiseClone ();
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			return clone;
		}

		/// <summary>
		/// Removes the object at once and ignores anything that is not a GameObject, unlike Unity,
		/// which destroys components too and defers removal to the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) { PlayerLoop.scene.Remove (obj as GameObject); }
	}

	public class GameObject : Object {
		public Transform transform = new Transform ();
		public bool activeSelf = true;
		public List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			PlayerLoop.scene.Add (this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new () {
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
	}

	public class MonoBehaviour : Component { }

	public class Transform {
		/// <summary>
		/// Position is a field here, so position.x can be assigned directly, which Unity's position
		/// property does not allow.
		/// </summary>
		public Vector3 position;
		public Transform parent;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public class Material : Object { }

	public class MeshRenderer : Component {
		public Material material;
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		public static Object Load (string path) {
			var file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			if (File.Exists (file + ".json"))
				return new TextAsset { text = File.ReadAllText (file + ".json") };
			if (!File.Exists (file + ".prefab"))
				return null;
			var prefab = new GameObject (Path.GetFileName (path));
			PlayerLoop.scene.Remove (prefab);
			return prefab;
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Random {
		public static int Range (int min, int max) => System.Random.Shared.Next (min, max);
		public static float Range (float min, float max) => min + (float)System.Random.Shared.NextDouble () * (max - min);
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel (string name) {
			PlayerLoop.scene = new List<GameObject> ();
			loadedLevelName = name;
			Console.WriteLine ("[scene] " + name);
		}

		public static void OpenURL (string url) { Console.WriteLine ("[open] " + url); }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static KeyCode? down;
		public static bool GetKeyDown (KeyCode key) => down == key;
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) { values [key] = value; }
	}

	public static class PlayerLoop {
		public static List<GameObject> scene = new List<GameObject> ();

		public static void Frame (float seconds) {
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var gameObject in scene.ToList ().Where (g => g.activeSelf))
				foreach (var component in gameObject.components.ToList ()) {
					if (!component.started) {
						component.started = true;
						Call (component, "Start");
					}
					Call (component, "Update");
				}
			UniRx.Observable.Tick ();
		}

		static void Call (Component component, string method) {
			component.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (component, null);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
