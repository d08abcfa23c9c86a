/*
 * Holds one falling ball's direction flag, colour index and sprite object, and builds a
 * quarter-scale sprite GameObject at (0, 1, 0) with sorting order 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : ScriptableObject
{
	public bool up;
	public int colorcode;
	public GameObject gameobj;

	/// <summary>
	/// Callers set position, scale and sorting order afterwards as needed; the returned object is
	/// not stored in gameobj here.
	/// </summary>
	public  GameObject newBall(Sprite sprite,Color color){
		var ballObj = new GameObject();
		ballObj.name = "ball";
		ballObj.AddComponent<SpriteRenderer> ();
		var renderer = ballObj.GetComponent<SpriteRenderer> ();
		renderer.sprite = sprite;
		renderer.color = color;
		ballObj.transform.position = new Vector3 (0, 1, 0);
		ballObj.transform.localScale = new Vector3 (0.25f,0.25f,0.25f);
		ballObj.GetComponent<SpriteRenderer> ().sortingOrder = 9;
		return ballObj;

}
}
