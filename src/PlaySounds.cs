/*
 * Plays hit and turn sound effects through soundSource, and sets the music volume from a UI
 * slider.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlaySounds : MonoBehaviour {
	public AudioClip[] blobs;
	public AudioClip swish;
	public AudioSource soundSource;
	public AudioSource musicSource;


	void Start () {
	

	}

	public void playBlob(){
		// The int range excludes 5, so blobs needs at least five clips; each call picks one at
		// random.
		var random = UnityEngine.Random.Range (0,5);
		soundSource.PlayOneShot (blobs [random], 10f);
	}

	public void musicVolumeChange(GameObject obj){
		musicSource.volume = obj.GetComponent<Slider> ().value;
	}

	public void playswish(){
	soundSource.PlayOneShot (swish, 5f);
	}
	
	void Update () {
	
	}
}
