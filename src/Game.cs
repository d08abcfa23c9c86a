/*
 * Keeps the game state (1 while playing, 2 while paused, 3 after game over, as the other
 * components use it) and the high score. It also counts play time and shows or hides the score and
 * pause button each frame by state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {
	public int highscore;
	public GameObject score;
	public GameObject pausebutton;
	public float inGameTime;
	public int gamestate = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Background colour indexes 0 and 3 give black score text; 1 and 2 give white.
		if (GetComponent<dropballs> ().bgcolor == 0 || GetComponent<dropballs> ().bgcolor == 3) {
			score.GetComponent<Text> ().color = Color.black;
		} else {
			score.GetComponent<Text> ().color = Color.white;
		}
		if (gamestate == 1) {
			// Counts only in state 1 and is zeroed otherwise; End reads it to run its return
			// animation in the first three seconds.
			inGameTime += Time.deltaTime;
			score.SetActive (true);
			pausebutton.SetActive (true);
		} else if (gamestate == 3) {
			inGameTime = 0;
			score.SetActive (true);
			pausebutton.SetActive (false);
		} else {
			inGameTime = 0;
			score.SetActive (false);
			pausebutton.SetActive (false);
		}
	}
}
