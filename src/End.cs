/*
 * Drives the game-over screen from Game.gamestate. In state 3 it fills the score text, moves this
 * object toward y = -1 and the score text to the centre, and eases the sprite toward grey. During
 * the first three seconds of play it moves them back and eases toward white. Two seconds after
 * game over, any new touch or key press calls restart, which returns to state 1 and resets the
 * dropballs score, speed and drop interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class End : MonoBehaviour {
	public GameObject scoreobj;
	public GameObject sprite;
	public bool newHighscore;
	private float gameOverTime;
	private int adcounter;




	void Start () {
	}

	void Update () {
		// gameOverTime only grows in state 3 and is zeroed early in play, so the two-second input
		// delay starts fresh with each game over.
		if (GetComponent<Game> ().gamestate == 3) {
			gameOverTime += Time.deltaTime;
			if (newHighscore == true) {
				scoreobj.GetComponent<Text> ().text = "New Highscore!!! : " + GetComponent<Game> ().highscore;
			} else {
				scoreobj.GetComponent<Text> ().text = "Score: " + GetComponent<dropballs> ().score + "\nHighscore: "+ GetComponent<Game>().highscore;
			}

			this.transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0, -1, 0), Time.deltaTime * 2);
			scoreobj.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (scoreobj.GetComponent<RectTransform> ().localPosition, new Vector3 (0, 0, 0), Time.deltaTime * 2000);
			// Lerp with deltaTime * 2 closes a share of the remaining gap each frame, so the
			// colour eases in instead of finishing at a fixed time.
			sprite.GetComponent<SpriteRenderer> ().color = Color.Lerp (sprite.GetComponent<SpriteRenderer> ().color, Color.grey, Time.deltaTime * 2f);
		} else if (GetComponent<Game> ().gamestate == 1 && GetComponent<Game> ().inGameTime < 3.0f) {
			gameOverTime = 0;
			this.transform.position = Vector3.MoveTowards (transform.position, new Vector3 (0, 0, 0), Time.deltaTime * 2);
			scoreobj.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (scoreobj.GetComponent<RectTransform> ().localPosition, new Vector3 (0, 500 - 8, 0), Time.deltaTime * 2000);
			sprite.GetComponent<SpriteRenderer> ().color = Color.Lerp (sprite.GetComponent<SpriteRenderer> ().color, Color.white, Time.deltaTime * 2f);
		}
		touchinput ();
	}

	private void restart(){
		// Cleared so the next game over shows the plain score unless dropballs sets it again.
		newHighscore = false;
		GetComponent<Game> ().gamestate = 1;
		GetComponent<dropballs> ().resetScore ();
		GetComponent<dropballs> ().refrScore ();
		GetComponent<dropballs> ().speed = 1;
		GetComponent<dropballs> ().DropTime = 3;
	}

	private void touchinput(){
		if (GetComponent<Game> ().gamestate == 3 && gameOverTime > 2) {
			// Several touches beginning in one frame each call restart; it only assigns values, so
			// repeats change nothing more.
			for (int i = 0; i < UnityEngine.Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					restart ();
				}
			}
			if (Input.anyKeyDown) {
				restart ();
			}
		}
	}
}
