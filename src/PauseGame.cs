/*
 * pauseGame enters state 2. If the game is already paused, it starts a four-second resume
 * countdown that Update shows in ResumeCounter and ends by setting Game back to state 1.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
	public GameObject panel;
	private float resumecountdown;
	public GameObject ResumeCounter;
	private bool resum;
	
	void Start () {
	
	}
	
	void Update () {
		if (GetComponent<Game> ().gamestate == 2) {
			// The panel shows only while paused with no countdown running; a finished countdown
			// stays at or below zero, so the next pause shows it again.
			if (resumecountdown <= 0) {
				panel.SetActive (true);
		
			} else {
				panel.SetActive (false);
			}
			ResumeCounter.SetActive (true);
		} else {
			panel.SetActive (false);
			ResumeCounter.SetActive (false);
		}
		resuming ();
	}

	public void pauseGame(){
		if (GetComponent<Game> ().gamestate != 2) {
			GetComponent<Game> ().gamestate = 2;
				

		} else {
			resumeGame ();
		}
	
	}

	public void resumeGame(){
		resum = true;
		// The text shows the integer part, so the counter reads 3, 2, 1, 0 over four seconds.
		resumecountdown = 4;
	}

	private void resuming(){
		if (GetComponent<Game> ().gamestate == 2 && resum) {
			if (resumecountdown > 0) {
				resumecountdown -= Time.deltaTime;
				ResumeCounter.GetComponent<UnityEngine.UI.Text> ().text = ((int)resumecountdown).ToString ();
			} else {
				GetComponent<Game> ().gamestate = 1;
				resum = false;
			}
		}
	}
}
