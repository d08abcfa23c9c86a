// Stand-in for the Unity engine: its objects, components and frames, input, time, random numbers,
// the data folder and JSON. Only what the scripts and the start call; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy (Object obj) {
			Engine.objects.Remove (obj as GameObject);
		}
	}

	public class Component : Object {
		internal GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		bool started;

		// Start once before the first Update; both are private in the scripts.
		internal void RunFrame () {
			if (!started) {
				started = true;
				Call ("Start");
			}
			Call ("Update");
		}

		void Call (string method) {
			var m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T> () where T : ScriptableObject, new () {
			return new T ();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get { return GetComponent<Transform> (); } }

		public GameObject () {
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			var component = new T ();
			component.gameObject = this;
			if (component is Transform) {
				components.RemoveAll (c => c is Transform);
			}
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);
		public Vector3 localScale = new Vector3 (1, 1, 1);

		// Nothing has a parent here, so local and world positions are one.
		public Vector3 localPosition { get { return position; } set { position = value; } }
	}

	public class RectTransform : Transform {
	}

	// The engine's part that the start calls: the objects of the scene and the frame that runs them.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			foreach (var obj in objects.ToArray ()) {
				foreach (var behaviour in obj.components.OfType<MonoBehaviour> ().ToArray ()) {
					if (obj.activeSelf && objects.Contains (obj)) {
						behaviour.RunFrame ();
					}
				}
			}
			Input.anyKeyDown = false;
			Input.touches.Clear ();
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	// The host sets the input before a frame; it is cleared after it.
	public static class Input {
		public static bool anyKeyDown;
		public static readonly List<Touch> touches = new List<Touch> ();
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index) {
			return touches [index];
		}
	}

	public struct Touch {
		public TouchPhase phase;
	}

	public enum TouchPhase {
		Began
	}

	public static class Application {
		static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "cube");

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory (path);
				return path;
			}
			set { path = value; }
		}
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object obj) {
			return JsonSerializer.Serialize (obj, obj.GetType (), options);
		}

		public static T FromJson<T> (string json) {
			try {
				return JsonSerializer.Deserialize<T> (json, options);
			} catch (JsonException e) {
				throw new ArgumentException (e.Message, e);
			}
		}
	}
}
