/*
 * Every timeToDropSlowerItem seconds, spawns a sprite item at x = -2 or x = 2 that glides to the
 * origin at one unit per second. On arrival the item sets the dropballs component on the same
 * object back to speed 1 and DropTime 3, then is destroyed. Update runs the countdown first, then
 * moves every live item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class DropSpecialItems : MonoBehaviour {
	public float timeToDropSlowerItem = 20;
	private float slowerTime;
	public Sprite[] slowerSprites;
	private List<GameObject> items = new List<GameObject>();

	void Start () {
		slowerTime = timeToDropSlowerItem;
	}

	void Update () {
		agenda ();
		moveItems ();
	}

	private void agenda(){
		// Counts down by frame time, and on the first frame at or below zero drops one item and
		// refills; with 20 the first drop comes after about 20 seconds.
		if (slowerTime > 0) {
			slowerTime -= Time.deltaTime;
		} else {
			dropSlowerItem ();
			slowerTime = timeToDropSlowerItem;
		}
	}

	private void dropSlowerItem () {
		var startPosition = new Vector3 (-2, 0, 0);
		// Picks x = -2 or x = 2 with equal odds.
		if (UnityEngine.Random.Range (0, 2) == 1) {
			startPosition = new Vector3 (2, 0, 0);
		}
		var item = new GameObject ();
		item.name = "slowerItem";
		item.transform.position = startPosition;

		// Add Renderer
		item.AddComponent<SpriteRenderer> ();
		var renderer = item.GetComponent<SpriteRenderer> ();
		// Range with int bounds excludes 4, so slowerSprites needs at least four entries.
		int spriteIndex = UnityEngine.Random.Range (0, 4);
		renderer.sprite = slowerSprites [spriteIndex];
		items.Add (item);
	}

	private void moveItems () {
		var target = new Vector3 (0,0,0);
		// Arrived items are removed after the loop because the list can't change during foreach.
		var deleteItems = new List<GameObject> ();
		foreach (var t in items) {
			var radSpeed = 1;
			t.transform.position = Vector3.MoveTowards(t.transform.position, target, radSpeed*Time.deltaTime);
			if (t.transform.position == target) {
				slowerEffect ();
				Destroy (t);
				deleteItems.Add (t);
			}
		}

		foreach (var t in deleteItems) {
			items.Remove (t);
		}
	}

	private void slowerEffect () {
		// These are the same values End.restart sets, so the drop pace returns to its starting
		// level.
		GetComponent<dropballs> ().speed = 1;
		GetComponent<dropballs> ().DropTime = 3;
	}
}
