// Stand-in for the Unity engine: sprites, sound, UI and scenes. Nothing is drawn; a sound prints
// its clip's name, as a speaker stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public float volume = 1;

		public void PlayOneShot (AudioClip clip, float volumeScale) {
			Console.WriteLine ("sound: " + clip.name);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = Color.black;
	}

	public class Slider : Component {
		public float value;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The build settings: each scene's name and the code that builds it.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();

		public static void LoadScene (string sceneName) {
			if (!scenes.ContainsKey (sceneName)) {
				Console.Error.WriteLine ("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings");
				return;
			}
			Engine.objects.Clear ();
			scenes [sceneName] ();
		}
	}
}
