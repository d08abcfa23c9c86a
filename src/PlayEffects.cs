/*
 * Plays the hit effects. smashCube knocks this object out to targetpos and back to the origin.
 * makeCircle adds a coloured circle at the centre that grows each frame toward scale 20. The
 * circles' list order sets their sorting order, so newer circles draw over older ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PlayEffects : MonoBehaviour {
	private float speed;
	public Sprite ballSprite;
	private int smashState;
	private List<Ball> circles = new List<Ball>();
	Vector3 targetpos = new Vector3 (0, 0, 0);

	void Start () {
	
	}

	void Update () {
		smashing ();
		makeCirclesBigger ();
	}

	private void smashing(){
		// smashState 0 is idle, 1 moves out to targetpos, and 2 returns to the origin. The exact
		// Vector3 equality is reached because MoveTowards lands on the target once within one
		// step.
		if (smashState == 1) {
			transform.position = Vector3.MoveTowards (transform.position, targetpos, Time.deltaTime*speed);
			if (transform.position == targetpos) {
				smashState = 2;
			}
		} else if (smashState == 2) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3(0,0,0), Time.deltaTime*speed);
			if (transform.position == new Vector3(0,0,0)) {
				smashState = 0;
			}
		}
	}

	public void makeCircle(int colorcode){
		// Colour index 0 keeps this default yellow; 1, 2 and 3 replace it, and any other value
		// also keeps yellow.
		var color = new Color (255/255.0f, 236/255.0f, 105/255.0f);
		if (colorcode == 1) {
			color = new Color (105/255.0f, 158/255.0f, 255/255.0f);
		}
		if (colorcode == 2) {
			color = new Color (255/255.0f, 88/255.0f, 88/255.0f);
		}
		if (colorcode == 3) {
			color = new Color (92/255.0f, 255/255.0f, 88/255.0f);
		}

		var tmpBall = ScriptableObject.CreateInstance<Ball>();
		tmpBall.gameobj = tmpBall.newBall (ballSprite, color);
		// Starts at zero scale in the centre, so makeCirclesBigger grows it from nothing.
		tmpBall.gameobj.transform.localScale = new Vector3 (0, 0, 0);
		tmpBall.gameobj.transform.position = new Vector3 (0, 0, 0);
		tmpBall.gameobj.GetComponent<SpriteRenderer> ().sortingOrder = 0;
		circles.Add(tmpBall);
	}

	private void makeCirclesBigger(){
		// Integer division raises the growth rate by 1 every 20 points; score 45 gives 10 + 2 = 12
		// units per second.
		var speed = 10 + GetComponent<dropballs> ().score/20;
		var deleteCircles = new List<Ball> ();
		foreach (var c in circles) {
			// Each sort order equals the list position, so the oldest circle at index 0 draws
			// lowest.
			c.gameobj.GetComponent<SpriteRenderer> ().sortingOrder = circles.IndexOf(c);
			c.gameobj.transform.localScale = Vector3.MoveTowards (c.gameobj.transform.localScale, new Vector3 (20,20,20), Time.deltaTime*speed);
			// A full-size circle goes only while more than two are left, so one stays behind the
			// newest and the screen behind the cube stays filled with colour.
			if (c.gameobj.transform.localScale == new Vector3 (20,20,20) && circles.Count - deleteCircles.Count > 2) {
				Destroy (c.gameobj);
				Destroy (c);
				deleteCircles.Add (c);
			}
		}

		foreach (var t in deleteCircles) {
			circles.Remove (t);
		}


	}

	public void smashCube(string from, float intensiv){
		// dropballs passes 1, giving a 0.2-unit push at 2 units per second. A from value other
		// than bottom or top keeps the previous targetpos.
		speed = intensiv * 2;
		if (from == "bottom") {
			targetpos = new Vector3 (0,0.2f * intensiv,0);
		} else if (from == "top") {
			targetpos = new Vector3 (0,-0.2f * intensiv,0);
		}
		smashState = 1;
	}
}
