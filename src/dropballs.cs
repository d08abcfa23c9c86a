/*
 * In state 1, spawns a ball every DropTime seconds, alternating above and below the centre, and
 * moves all balls toward the origin at speed. A ball from the top scores when its colour index
 * equals Rotation.colorcode. A ball from below scores when its index minus two, wrapped into 0 to
 * 3, does. A hit sets bgcolor and triggers PlayEffects; a miss sets state 3, records the high
 * score and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class dropballs : MonoBehaviour
{
	private float time;
	public Sprite sprite;
	public int score;
	public GameObject scoreobj;
	public float DropTime = 3;

	public float fasterMul = 0.001f;
	public float fastestDropTime = 1.5f;

	private bool lastBallFromBottom = true; 

	private List<Ball> balls = new List<Ball> ();
	public float speed = 1;
	private Vector3 targetpos = new Vector3 (0, 0, 0);
	public int lastcolor = 1;
	public int bgcolor = 1;
	void Start ()
	{
	}

	private void agenda(){

		if (GetComponent<Game> ().gamestate == 1) {
			time += UnityEngine.Time.deltaTime;

			// Each drop shortens the interval and raises speed by score * fasterMul, so score 100
			// with 0.001 changes both by 0.1. Both stop changing once DropTime is at or below
			// fastestDropTime, though the last step may pass it.
			if (time > DropTime) {
				time = 0;
				dropABall ();
				if (DropTime > fastestDropTime) {
					DropTime -= score * fasterMul;
					speed += score * fasterMul;
				}

			}
		}
	}

	private bool samecolor(int c){
		// Called before dropABall flips this flag, so true here means the new ball will start at
		// the top and is tested against colorcode directly.
		if (lastBallFromBottom == true) {
			if (c == GetComponent<Rotation> ().colorcode) {
				return true;
			}
			
		} else {
			var tmp = c;
			// Subtracting 1 twice with wrap gives index - 2 mod 4; 1 becomes 3 and 3 becomes 1.
			for (int i = 0; i < 2; i++) {
				tmp -= 1;
				if (tmp < 0) {
					tmp = 3;
				}
			}
			if (tmp == GetComponent<Rotation>().colorcode) {
				return true;
			}
		
		}
		return false;
	}
	private void dropABall ()
	{
		var tmpBall = ScriptableObject.CreateInstance<Ball> ();
		int randomColor = UnityEngine.Random.Range (0, 4);
		// Rerolls until the colour differs from the background and does not match the current
		// rotation, so no ball can score without a turn. At most two of the four indexes are
		// excluded, so the loop ends.
		while (randomColor == bgcolor || samecolor(randomColor)) {
			randomColor = UnityEngine.Random.Range (0, 4);
		}
		lastcolor = randomColor;
		// Colour indexes map as in PlayEffects.makeCircle, with slightly different shades.
		Color color = new Color (246/255.0f, 255/255.0f, 20/255.0f,255/255.0f);
		if (randomColor == 1) {
			color = new Color (105/255.0f, 158/255.0f, 255/255.0f);
		}
		if (randomColor == 2) {
			color = new Color (255/255.0f, 82/255.0f, 82/255.0f);
		}
		if (randomColor == 3) {
			color = new Color (39/255.0f, 255/255.0f, 82/255.0f);
		}
		tmpBall.gameobj = tmpBall.newBall (sprite,color);
		if (lastBallFromBottom == true) {
			tmpBall.gameobj.transform.position = new Vector3 (0, 3, 0);
			tmpBall.up = false;
			lastBallFromBottom = false;
		} else {
			tmpBall.gameobj.transform.position = new Vector3 (0, -3, 0);
			tmpBall.up = true;
			lastBallFromBottom = true;
		}
		tmpBall.gameobj.GetComponent<SpriteRenderer> ().sortingOrder = 1;
		tmpBall.colorcode = randomColor;
		balls.Add (tmpBall);
	}


	private void moveBalls ()
	{
		if (GetComponent<Game> ().gamestate != 1) {
			return;
		}
		// Every ball moves the same step this frame; at speed 1 a ball from y = 3 reaches the 0.35
		// line after about 2.65 seconds.
		var radSpeed = speed * Time.deltaTime;
		var deleteBalls = new List<Ball> ();
		foreach (Ball t in balls) {
			t.gameobj.transform.position = Vector3.MoveTowards (t.gameobj.transform.position, targetpos, radSpeed);
			// A ball resolves on crossing 0.35 units from the centre on its own side, before it
			// reaches the origin.
			if ((t.gameobj.transform.position.y >= -0.35 && t.up) || (t.gameobj.transform.position.y <= 0.35 && !t.up)) {
				GetComponent<PlaySounds>().playBlob();
				var lost = true;
				if (!t.up && t.colorcode == GetComponent<Rotation> ().colorcode) {
					score += 1;
					lost = false;
					GetComponent<PlayEffects> ().smashCube ("top", 1);
					GetComponent<PlayEffects> ().makeCircle (t.colorcode);
				} else {
					if (t.up) {
						var tmp = t.colorcode;
						for (int i = 0; i < 2; i++) {
							tmp -= 1;
							if (tmp < 0) {
								tmp = 3;
							}
						}
						if (tmp == GetComponent<Rotation>().colorcode) {
							score += 1;
							lost = false;
							GetComponent<PlayEffects> ().smashCube ("bottom", 1);
							GetComponent<PlayEffects> ().makeCircle (t.colorcode);
						}
					}
				}
				// On a miss the save runs at once, so a new high score is written to disk.
				if (lost) {
					GetComponent<Game>().gamestate=3;
					if(GetComponent<Game>().highscore < score){
						GetComponent<End>().newHighscore = true;
						GetComponent<Game>().highscore = score;
					}
					GetComponent<SaveGame> ().save ();
				}
				else{
					// The hit ball's colour becomes the background, which dropABall then avoids
					// and Game reads to pick the score text colour.
					bgcolor = t.colorcode;
				}
				refrScore();
				Destroy (t.gameobj);
				Destroy (t);
				deleteBalls.Add (t);
			}
		}

		// Resolved balls leave the list after iteration, since a list can't change during foreach.
		foreach (var t in deleteBalls) {
			balls.Remove (t);
		}
	}

	public void refrScore(){
		scoreobj.GetComponent<UnityEngine.UI.Text> ().text = "Score: " + score;
	}

	public void resetScore(){
		score = 0;
	}
	void Update ()
	{	
		// agenda runs first, so a ball spawned this frame also takes its first step in the same
		// frame.
		agenda ();
		moveBalls ();
	}
}
