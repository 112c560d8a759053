/*
 * When the player leaves this tile, it asks TileManager for a new tile, starts falling under
 * physics after a delay, and two seconds later hides child 1 and returns itself to the pool
 * matching its name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour {

	private float fallDelay = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	void OnTriggerExit(Collider collider){


		if (collider.tag == "Player") {

			//spawnTile

			TileManager.Instance.spawnTile ();


			StartCoroutine (fallDown());
		}
	}
	IEnumerator fallDown(){
	
		
		yield return new WaitForSeconds (fallDelay);


		GetComponent<Rigidbody>().isKinematic = false;

		yield return new WaitForSeconds (2);

		transform.GetChild (1).gameObject.SetActive (false);

		// Names are set in TileManager.createTiles; a tile with any other name stays active and is
		// not pooled.
		switch (gameObject.name) {

		case "leftTile":

			TileManager.Instance.LeftTiles.Push (gameObject);
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			gameObject.SetActive (false);
			break;
		case "topTile":

			TileManager.Instance.TopTiles.Push (gameObject);
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			gameObject.SetActive (false);
			break;
		}

	}
}
