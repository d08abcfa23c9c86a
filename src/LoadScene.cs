/*
 * Switches to the scene named in the scene field whenever load is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
	public string scene;

	void Start ()
	{
	}

	void Update ()
	{
	
	}

	public void load ()
	{
		SceneManager.LoadScene (scene);
	}

}
