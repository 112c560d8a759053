/*
 * Holds UI references and a static Instance that is found lazily or set in Start; Start hides the
 * score text, which starts at zero, and shows the tap prompt.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	private static UIManager instance;

	public GameObject gameEndScreen;

	public Text scoreText;


	public Text gameEndHighestScore;
	public Text CurrentScore;

	public Text tapText;

	public static UIManager Instance {

		get{

			if (instance == null) {

				instance = FindObjectOfType<UIManager> ();
			}

			return instance;
		}


	}


	// Use this for initialization
	void Start () {
		
		instance = this;

		scoreText.text = "0";

		scoreText.enabled = false;
		tapText.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
