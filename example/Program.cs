// The start: does the Unity host's part. It builds the game's one scene in code, as the scene holds
// it, runs its frames and turns typed commands into the presses of the scene's buttons and keys.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Key under which Build is registered in SceneManager.scenes; the menu's LoadScene uses the
	/// same name, so pressing it rebuilds this scene.
	/// </summary>
	public const string sceneName = "Main";
	/// <summary>
	/// Seconds per frame. Every command runs frames of this length, so "wait 2" is 60 frames.
	/// </summary>
	public const float step = 1 / 30f;
	const string commands = "commands: left, right, pause, volume V, key, tap, menu, wait S";
	/// <summary>
	/// Build sets these again at every load, so after a reload they refer to the new scene's
	/// objects, not the removed ones.
	/// </summary>
	public static GameObject cube, score, pausebutton, panel, resumeCounter, slider, menu;

	static void Main () {
		// One frame right after loading runs the scripts' Start methods before the first Show.
		Load ();
		Engine.Frame (step);
		Show ();
		string line;
		// Reads until the end of input, where ReadLine gives null.
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	// Registers the scene in the build settings and loads it.
	public static void Load () {
		// LoadScene empties Engine.objects and then calls Build, so every load replaces the whole
		// scene.
		SceneManager.scenes [sceneName] = Build;
		SceneManager.LoadScene (sceneName);
	}

	static void Build () {
		var ball = new Sprite { name = "ball" };
		var sound = new GameObject { name = "sound" }.AddComponent<AudioSource> ();
		var music = new GameObject { name = "music" }.AddComponent<AudioSource> ();
		music.volume = 0.5f;
		score = new GameObject { name = "score" };
		score.AddComponent<RectTransform> ().localPosition = new Vector3 (0, 500 - 8, 0);
		score.AddComponent<Text> ().text = "Score: 0";
		pausebutton = new GameObject { name = "pausebutton" };
		panel = new GameObject { name = "panel" };
		resumeCounter = new GameObject { name = "resumecounter" };
		resumeCounter.AddComponent<Text> ();
		slider = new GameObject { name = "slider" };
		// The slider starts at the music volume, 0.5.
		slider.AddComponent<Slider> ().value = music.volume;
		menu = new GameObject { name = "menu" };
		menu.AddComponent<LoadScene> ().scene = sceneName;

		// Engine.Frame runs the cube's scripts each frame in the order they are added below.
		cube = new GameObject { name = "cube" };
		cube.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = "cube" };
		var game = cube.AddComponent<Game> ();
		game.score = score;
		game.pausebutton = pausebutton;
		var drop = cube.AddComponent<dropballs> ();
		drop.sprite = ball;
		drop.scoreobj = score;
		cube.AddComponent<Rotation> ();
		cube.AddComponent<PlayEffects> ().ballSprite = ball;
		var sounds = cube.AddComponent<PlaySounds> ();
		// Range(1, 5) yields 1 to 5, so there are five clips, blob1 to blob5.
		sounds.blobs = Enumerable.Range (1, 5).Select (i => new AudioClip { name = "blob" + i }).ToArray ();
		sounds.swish = new AudioClip { name = "swish" };
		sounds.soundSource = sound;
		sounds.musicSource = music;
		var end = cube.AddComponent<End> ();
		end.scoreobj = score;
		end.sprite = cube;
		var pause = cube.AddComponent<PauseGame> ();
		pause.panel = panel;
		pause.ResumeCounter = resumeCounter;
		var save = cube.AddComponent<SaveGame> ();
		save.musicSource = music;
		save.musicSlideObject = slider;
		cube.AddComponent<DropSpecialItems> ().slowerSprites = Enumerable.Range (1, 4).Select (i => new Sprite { name = "slower" + i }).ToArray ();
	}

	// One typed command: a press, then one frame, or a wait of many frames; then what the screen shows.
	public static void Command (string line) {
		// Runs of spaces give no empty words, so "  wait   2 " still parses.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float value = 0;
		// An empty line prints the help and runs no frame. So does volume or wait without a
		// number, read with a dot as the decimal point.
		if (words.Length == 0 || ((words [0] == "volume" || words [0] == "wait") && (words.Length < 2 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)))) {
			Console.WriteLine (commands);
			return;
		}
		switch (words [0]) {
		case "left":
			cube.GetComponent<Rotation> ().rotateLeft ();
			break;
		case "right":
			cube.GetComponent<Rotation> ().rotateRight ();
			break;
		case "pause":
			// A pause press counts only while the pause button or the panel is active; otherwise
			// the command just runs one frame.
			if (pausebutton.activeSelf || panel.activeSelf) {
				cube.GetComponent<PauseGame> ().pauseGame ();
			}
			break;
		case "volume":
			// The slider gets the value first because musicVolumeChange is handed the slider
			// object.
			slider.GetComponent<Slider> ().value = value;
			cube.GetComponent<PlaySounds> ().musicVolumeChange (slider);
			break;
		case "key":
			// Input set here lasts one frame: Engine.Frame clears keys and touches after running
			// the scripts.
			Input.anyKeyDown = true;
			break;
		case "tap":
			Input.touches.Add (new Touch { phase = TouchPhase.Began });
			break;
		case "menu":
			menu.GetComponent<LoadScene> ().load ();
			break;
		case "wait":
			// Starts at 1 because the frame at the end of Command is the last one. "wait 2" runs
			// 59 frames here plus that one, 60 in all. A wait shorter than half a frame still runs
			// that one frame.
			for (var i = 1; i < Math.Round (value / step); i++) {
				Engine.Frame (step);
			}
			break;
		default:
			// Unknown words print the command list and, unlike the other commands, run no frame.
			Console.WriteLine ("unknown command: " + words [0] + " (" + commands + ")");
			return;
		}
		Engine.Frame (step);
		Show ();
	}

	static void Show () {
		// Inactive objects and empty texts are left out, and line breaks become spaces, so "Score:
		// 0\nHighscore: 1" prints on one line.
		var texts = new [] { score, resumeCounter }.Where (o => o.activeSelf).Select (o => o.GetComponent<Text> ().text.Replace ("\n", " ")).Where (t => t != "").ToList ();
		if (panel.activeSelf) {
			texts.Add ("paused");
		}
		texts.Add ("face " + cube.GetComponent<Rotation> ().colorcode);
		texts.Add ("music " + slider.GetComponent<Slider> ().value.ToString ("0.00", CultureInfo.InvariantCulture));
		Console.WriteLine (string.Join (" | ", texts));
		// Lists every object with a SpriteRenderer in creation order, with its position and its
		// RGB colour without alpha. Each channel of 0..1 is scaled to 0..255 and rounded, so
		// grey's 0.5 gives 127.5, which rounds to the even 128, and prints as #808080.
		foreach (var obj in Engine.objects) {
			var renderer = obj.GetComponent<SpriteRenderer> ();
			if (renderer != null) {
				var c = renderer.color;
				Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "  {0} ({1:0.00}, {2:0.00}) #{3:X2}{4:X2}{5:X2}", obj.name, obj.transform.position.x, obj.transform.position.y,
					(int)Math.Round (c.r * 255), (int)Math.Round (c.g * 255), (int)Math.Round (c.b * 255)));
			}
		}
	}
}
