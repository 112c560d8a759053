/*
 * Pools left and top tiles in two stacks and builds the path by chaining each new tile onto
 * currentTile. Start prefills 20 of each, places 20 tiles, and recolours the shared material every
 * five seconds while the player is playing. Falling tiles push themselves back onto these stacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour {


	public GameObject[] TilePrefabs;

	public GameObject currentTile;
	private Stack<GameObject> leftTiles=new Stack<GameObject>();

	private Stack<GameObject> topTiles=new Stack<GameObject>();

	public Stack<GameObject> LeftTiles{
		get{
			return leftTiles;
		}
		set{

			leftTiles = value;
		}
	}


	public Stack<GameObject> TopTiles{
		get{
			return topTiles;
		}
		set{

			topTiles = value;
		}
	}


	public Material tileMaterial;
	public Camera camera;

	private static TileManager instance;

	public static TileManager Instance{

		get
		{

			// Found lazily on first use and cached; stays null if no TileManager is in the scene.
			if (instance == null) {
				
				instance = FindObjectOfType<TileManager> ();
			}



			return instance;
			}



	}






	// Use this for initialization
	void Start () {


		tileMaterial.color = new Color (0.235f, 0.831f, 0.949f);

		createTiles (20);

		for(int i=0;i<20;i++){
			spawnTile();
		}

		InvokeRepeating("changingColor", 5, 5);



	}
	
	// Update is called once per frame
	void Update () {
		
	}




	public void createTiles(int amount){

		for (int i = 0; i < amount; i++) {


			leftTiles.Push (Instantiate (TilePrefabs [0]));

			topTiles.Push (Instantiate (TilePrefabs [1]));
			topTiles.Peek ().name = "topTile";

			leftTiles.Peek ().name = "leftTile";



			topTiles.Peek ().SetActive (false);
			leftTiles.Peek ().SetActive (false);
		}
	}




	public void spawnTile(){


		// Refills both stacks by 10 when either runs dry, so Pop below never meets an empty stack.
		if (leftTiles.Count == 0 || topTiles.Count == 0) {

			createTiles (10);

		}

		// The integer Range excludes its max, so this is 0 or 1; it also picks the attach point,
		// child spawnIndex of currentTile's first child.
		int spawnIndex = Random.Range (0, 2);

		if (spawnIndex == 0) {

			GameObject tile = leftTiles.Pop ();
			tile.SetActive(true);

			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (spawnIndex).position;

			currentTile = tile;
		} else if (spawnIndex == 1) {

			GameObject tile = topTiles.Pop ();

			tile.SetActive (true);


			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (spawnIndex).position;

			currentTile = tile;

		}



		// Values 0 to 9, so about one tile in ten gets child 1 activated, which Tile.fallDown
		// hides again before pooling.
		int index = Random.Range (0, 10);

		if (index == 0) {

			currentTile.transform.GetChild (1).gameObject.SetActive (true);

		} 

	}

	//method to change color

	public void changingColor(){


		if (GameObject.FindGameObjectWithTag ("Player").GetComponent<Player>().isPlaying) {
			Color randomColor = Random.ColorHSV ();
			tileMaterial.color = randomColor;


		}



	}
}
