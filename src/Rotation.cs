/*
 * Turns this object in 90° steps and keeps the colour index that dropballs matches against,
 * wrapping between 0 and 3 in both directions.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	float degree;
	public int colorcode;

	private float speed = 10;

	void Start () {
	}

	public void rotateLeft(){
		degree += 90;
		colorcode += 1;
		if (colorcode > 3) {
			colorcode = 0;
		}
		GetComponent<PlaySounds> ().playswish ();
	}

	public void rotateRight(){
		degree -= 90;
		colorcode -= 1;
		if (colorcode < 0) {
			colorcode = 3;
		}
		GetComponent<PlaySounds> ().playswish ();


	}
	
	void Update () {
		// This local shadows the field and grows by 1 per 20 points; Slerp eases the rotation
		// toward the target angle each frame.
		var speed = this.speed + GetComponent<dropballs> ().score / 20;
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(0,0,degree), Time.deltaTime*speed);
	}
}
