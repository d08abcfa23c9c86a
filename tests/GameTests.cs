/*
 * Drives the game scene through Program.Command and Engine.Frame and checks its rules: turning,
 * balls from top and bottom, catching and scoring, game over and restart, pause, saved data, the
 * menu and the slower item. xUnit makes a new instance for each test; its constructor points the
 * data folder at a fresh temporary directory and loads the scene, and Dispose deletes that folder.
 * NextBall, Catch and Miss run frames until a ball is in play, until it has been caught, or until
 * a miss has brought the game to state 3. The helpers read components through Program.cube each
 * time, so they follow the scene after a reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene, clock and input are shared, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests : IDisposable {
	/// <summary>
	/// Each test instance makes its own folder, so saved data doesn't carry from one test to the
	/// next.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory ().FullName;

	public GameTests () {
		// Set before loading so the scene's save data is read from and written to this test's
		// folder.
		Application.persistentDataPath = folder;
		Program.Load ();
	}

	public void Dispose () {
		Directory.Delete (folder, true);
	}

	static Game game { get { return Program.cube.GetComponent<Game> (); } }
	static dropballs drop { get { return Program.cube.GetComponent<dropballs> (); } }
	static Rotation rotation { get { return Program.cube.GetComponent<Rotation> (); } }
	static Text scoreText { get { return Program.score.GetComponent<Text> (); } }

	// Balls move along y; the circle effects, also named "ball", stay at the centre.
	static List<GameObject> Balls () {
		return Engine.objects.Where (o => o.name == "ball" && o.transform.position.y != 0).ToList ();
	}

	static GameObject NextBall () {
		// Runs frames until a moving ball exists; Single then fails if more than one is in play.
		while (Balls ().Count == 0) {
			Engine.Frame (Program.step);
		}
		return Balls ().Single ();
	}

	// A falling ball needs its own colour on the face; a rising one the colour two steps on.
	static int FaceFor (GameObject ball) {
		// For example, with lastcolor 1 a rising ball needs face (1 + 2) % 4 = 3.
		return ball.transform.position.y > 0 ? drop.lastcolor : (drop.lastcolor + 2) % 4;
	}

	static void Catch () {
		var ball = NextBall ();
		// Each "left" command turns one step and also runs a frame, so the ball keeps moving while
		// the face is set.
		while (rotation.colorcode != FaceFor (ball)) {
			Program.Command ("left");
		}
		// Runs frames until no moving ball is left, that is, until the ball has gone from play.
		while (Balls ().Count > 0) {
			Engine.Frame (Program.step);
		}
	}

	// The next ball never matches the face as it is, so it is missed.
	static void Miss () {
		// A miss leads to state 3, which the tests below treat as game over.
		while (game.gamestate != 3) {
			Engine.Frame (Program.step);
		}
	}

	[Fact]
	public void BallsComeFromTopAndBottomInTurnInAllowedColours () {
		// 2.9 s is 87 frames, still before the first ball.
		Program.Command ("wait 2.9");
		Assert.Empty (Balls ());
		for (var i = 0; i < 6; i++) {
			var background = drop.bgcolor;
			var face = rotation.colorcode;
			var ball = NextBall ();
			var y = ball.transform.position.y;
			// Balls alternate: the first and every even one start at y 3 above, and the odd ones
			// at -3 below, within 0.1.
			Assert.Equal (i % 2 == 0 ? 3 : -3, y, 0.1);
			// A ball never has the background's colour and never already matches the face, so each
			// catch needs a turn.
			Assert.NotEqual (background, drop.lastcolor);
			Assert.NotEqual (face, FaceFor (ball));
			Engine.Frame (Program.step);
			// One frame later it is closer to the centre, whichever side it came from.
			Assert.True (Math.Abs (ball.transform.position.y) < Math.Abs (y));
			Catch ();
		}
		Assert.Equal (6, drop.score);
	}

	[Fact]
	public void TurningMovesTheFaceCodeWithWrapAndTurnsTheCube () {
		// Left adds one to the face code and right subtracts one, wrapping within 0 to 3.
		Program.Command ("left");
		Assert.Equal (1, rotation.colorcode);
		Program.Command ("wait 1");
		// After a second the cube has turned 90 degrees about z, whose quaternion has z = sin 45°
		// ≈ 0.7071.
		Assert.Equal (0.7071, Program.cube.transform.rotation.z, 3);
		Program.Command ("right");
		// From 1, two rights go to 0 and then wrap to 3; the cube then stands at -90 degrees.
		Program.Command ("right");
		Assert.Equal (3, rotation.colorcode);
		Program.Command ("wait 1");
		Assert.Equal (-0.7071, Program.cube.transform.rotation.z, 3);
		// Left from 3 wraps back to 0.
		Program.Command ("left");
		Assert.Equal (0, rotation.colorcode);
	}

	[Fact]
	public void ACatchScoresAndColoursTheBackground () {
		Catch ();
		Engine.Frame (Program.step);
		Assert.Equal ("Score: 1", scoreText.text);
		// The catch leaves a circle effect named "ball" exactly at the centre.
		Assert.Contains (Engine.objects, o => o.name == "ball" && o.transform.position == new Vector3 (0, 0, 0));
		Assert.Equal (drop.lastcolor, drop.bgcolor);
		// The score text is black on background codes 0 and 3 and white on 1 and 2.
		Assert.Equal (drop.bgcolor == 0 || drop.bgcolor == 3 ? Color.black : Color.white, scoreText.color);
		// Two circles grow to full size during a pause; the next catch's circle replaces only the older.
		Catch ();
		Program.Command ("pause");
		Program.Command ("wait 4");
		Program.Command ("pause");
		Catch ();
		var circles = Engine.objects.Where (o => o.name == "ball" && o.transform.position == new Vector3 (0, 0, 0)).ToList ();
		Assert.Equal (2, circles.Count);
		// Engine.objects keeps creation order, so circles[0] is the one left from before the
		// pause, grown to its full scale of 20.
		Assert.Equal (new Vector3 (20, 20, 20), circles [0].transform.localScale);
	}

	[Fact]
	public void AMissEndsTheRoundShowsTheHighscoreAndSavesIt () {
		// Volume 0.3 is set so the saved file shows it.
		Program.Command ("volume 0.3");
		Catch ();
		Miss ();
		Engine.Frame (Program.step);
		Assert.Equal ("New Highscore!!! : 1", scoreText.text);
		// The miss writes data.dat with the fields in this order; the one catch made the highscore
		// 1.
		Assert.Equal ("{\"highscore\":1,\"musicVolume\":0.3}", File.ReadAllText (Path.Combine (folder, "data.dat")));
		// Waits past the two seconds after game over, so the key restarts.
		Program.Command ("wait 2.5");
		Program.Command ("key");
		Miss ();
		Engine.Frame (Program.step);
		// A second round of 0 doesn't beat 1, so the text shows the score and the highscore on two
		// lines.
		Assert.Equal ("Score: 0\nHighscore: 1", scoreText.text);
	}

	[Fact]
	public void AKeyOrTapRestartsOnlyAfterTwoSecondsOfGameOver () {
		Catch ();
		Miss ();
		// The pace is changed to check that a restart resets it.
		drop.speed = 2;
		drop.DropTime = 2;
		// 1.8 s plus the key and tap frames is 56 frames, about 1.87 s, so both presses are still
		// ignored.
		Program.Command ("wait 1.8");
		Program.Command ("key");
		Program.Command ("tap");
		Assert.Equal (3, game.gamestate);
		// Nine more frames and the key's frame make 66 frames, 2.2 s, so this key restarts.
		Program.Command ("wait 0.3");
		Program.Command ("key");
		Assert.Equal (1, game.gamestate);
		Assert.Equal ("Score: 0", scoreText.text);
		Assert.Equal (0, drop.score);
		// The restart sets the pace back to speed 1 and DropTime 3.
		Assert.Equal (1, drop.speed);
		Assert.Equal (3, drop.DropTime);
		Miss ();
		// A tap after more than two seconds restarts as well.
		Program.Command ("wait 2.1");
		Program.Command ("tap");
		Assert.Equal (1, game.gamestate);
	}

	[Fact]
	public void PauseStopsTheBallsAndResumesAfterACountdown () {
		var ball = NextBall ();
		Program.Command ("pause");
		var y = ball.transform.position.y;
		Assert.True (Program.panel.activeSelf);
		Program.Command ("wait 2");
		// Two seconds of pause leave the ball where it was.
		Assert.Equal (y, ball.transform.position.y);
		Program.Command ("pause");
		Assert.False (Program.panel.activeSelf);
		var counts = new List<string> ();
		// State 2 lasts as long as the countdown. Its text goes 3, 2, 1, 0, each shown for several
		// frames, hence Distinct.
		while (game.gamestate == 2) {
			counts.Add (Program.resumeCounter.GetComponent<Text> ().text);
			Engine.Frame (Program.step);
		}
		Assert.Equal (new [] { "3", "2", "1", "0" }, counts.Distinct ());
		Engine.Frame (Program.step);
		// The first ball came from the top, so falling means y goes down.
		Assert.True (ball.transform.position.y < y);
	}

	[Fact]
	public void SavedDataComesBackAtStartAndTextThatIsNotJsonIsLeftAlone () {
		var data = Path.Combine (folder, "data.dat");
		File.WriteAllText (data, "{\"highscore\":7,\"musicVolume\":0.25}");
		// The frame after loading runs the scripts' Start; only then are the values checked.
		Program.Load ();
		Engine.Frame (Program.step);
		Assert.Equal (7, game.highscore);
		Assert.Equal (0.25f, Program.cube.GetComponent<SaveGame> ().musicSource.volume);
		Assert.Equal (0.25f, Program.slider.GetComponent<Slider> ().value);
		// With text that isn't JSON, the scene keeps its defaults, highscore 0 and volume 0.5, and
		// the file is left as it was.
		File.WriteAllText (data, "not json");
		Program.Load ();
		Engine.Frame (Program.step);
		Assert.Equal (0, game.highscore);
		Assert.Equal (0.5f, Program.slider.GetComponent<Slider> ().value);
		Assert.Equal ("not json", File.ReadAllText (data));
	}

	[Fact]
	public void TheMenuLoadsTheSceneAnewOrNothingForAnUnknownName () {
		Catch ();
		Miss ();
		var cube = Program.cube;
		// The menu clears Engine.objects and builds a fresh scene; the new Game starts in state 1
		// with the highscore of 1 from the round before.
		Program.Command ("menu");
		Assert.DoesNotContain (cube, Engine.objects);
		Assert.Equal (1, game.highscore);
		Assert.Equal (1, game.gamestate);
		cube = Program.cube;
		// An unknown name makes LoadScene print an error and return before clearing anything, so
		// the same cube stays.
		Program.menu.GetComponent<LoadScene> ().scene = "Nowhere";
		Program.Command ("menu");
		Assert.Same (cube, Program.cube);
		Assert.Contains (cube, Engine.objects);
	}

	[Fact]
	public void ASlowerItemEveryTwentySecondsGoesToTheCubeAndSetsTheStartingPace () {
		// The pace is set away from its starting values so the item's effect shows.
		drop.speed = 2;
		drop.DropTime = 5;
		// 19.9 s is 597 frames, just before the 20-second mark; 0.2 s more makes 603.
		Program.Command ("wait 19.9");
		Assert.DoesNotContain (Engine.objects, o => o.name == "slowerItem");
		Program.Command ("wait 0.2");
		var item = Engine.objects.Single (o => o.name == "slowerItem");
		var x = Math.Abs (item.transform.position.x);
		// The item appears 2 to one side of the cube, within 0.1.
		Assert.Equal (2, x, 0.1);
		while (Engine.objects.Contains (item)) {
			// The pace stays the same until the item arrives, and every frame brings it closer
			// along x.
			Assert.Equal (2, drop.speed);
			Engine.Frame (Program.step);
			Assert.True (Math.Abs (item.transform.position.x) < x);
			x = Math.Abs (item.transform.position.x);
		}
		Assert.Equal (0, x);
		// Once the item has reached x 0 and is gone, the pace is back at speed 1 and DropTime 3,
		// as after a restart.
		Assert.Equal (1, drop.speed);
		Assert.Equal (3, drop.DropTime);
	}
}
