/*
 * Stores the high score and music volume as JSON in data.dat under the persistent data path. Start
 * loads it into Game, the music source and the volume slider, and save writes the current values
 * back whenever it is called.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System;

[Serializable]
class GameData{
	public int highscore;
	public float musicVolume = 0.5f;
}

public class SaveGame : MonoBehaviour {
	public AudioSource musicSource;
	public GameObject musicSlideObject;
	void Start () {
		load ();
	}


		public void load(){
		if (File.Exists (Application.persistentDataPath + "/data.dat")) {
			string json = File.ReadAllText (Application.persistentDataPath + "/data.dat");
			GameData data;
			// Malformed JSON makes FromJson throw ArgumentException; load then returns and leaves
			// the current values unchanged, as it does when the file is missing or parses to null.
			try {
				data = JsonUtility.FromJson<GameData> (json);
			} catch (ArgumentException) {
				return;
			}
			if (data == null) {
				return;
			}

			GetComponent<Game> ().highscore = data.highscore;
			musicSource.volume = data.musicVolume;
			musicSlideObject.GetComponent<UnityEngine.UI.Slider> ().value = data.musicVolume;
		}
	}

	public void save(){
		
		
		var data = new GameData();
		data.highscore = GetComponent<Game> ().highscore;
		data.musicVolume = musicSource.volume;
		File.WriteAllText (Application.persistentDataPath + "/data.dat", JsonUtility.ToJson (data));


	}
	
	void Update () {
	
	}
}
