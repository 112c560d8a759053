/*
 * Drives the player: each tap while alive adds a point and swaps the heading between forward and
 * left, and movement runs every frame. Pickups add three points and spawn an effect; leaving a
 * tile with nothing below ends the run, saves a new best score and fills the game-over texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {


	public float speed;
	private Vector3 direction;

	private bool isDead;

	public bool isPlaying;


	private int score;

	public GameObject ps;


	public Animator GameOverAnim;


	public AudioSource pickupSound;

	public Text scoreText;

	public Text gameEndHighestScore;
	public Text CurrentScore;

	public Text tapText;


	// Use this for initialization
	void Start () {


		isDead = false;

		isPlaying = false;

		direction = Vector3.zero;

		pickupSound = GetComponent<AudioSource> ();

		scoreText.text = "0";
		scoreText.enabled = false;
		tapText.enabled = true;



	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) && !isDead)  {


			isPlaying = true;

			scoreText.enabled = true;
			tapText.enabled = false;


			score++;
			scoreText.text = score.ToString ();



			// Direction starts as zero, so the first tap picks forward; later taps alternate
			// forward, left, forward.
			if (direction == Vector3.forward) {

				direction = Vector3.left;

			} else {

				direction = Vector3.forward;
			}
		}

		// Scaled by frame time, so speed is in units per second; before the first tap direction is
		// zero and nothing moves.
		float distance = speed * Time.deltaTime;


		transform.Translate (direction * distance);
	}

	void OnTriggerEnter(Collider collider){

		if (collider.tag == "pickup") {

			pickupSound.Play ();

			collider.gameObject.SetActive (false);
			Instantiate (ps, transform.position, Quaternion.identity);



			score = score  + 3;
			scoreText.text = score.ToString ();
		}
	}

	void OnTriggerExit(Collider collider){


		if (collider.tag == "tile") {

			RaycastHit hit;

			Ray ray = new Ray (transform.position, -Vector3.up);


			// A downward ray with no hit means there is no tile below, so the run ends.
			if (!Physics.Raycast (ray, out hit)) {

				isDead = true;

				GameOverAnim.SetTrigger ("gameover");

				isPlaying = false;

			


				//detaching candy after game_over
				if (transform.childCount > 0) {

					transform.GetChild (0).transform.parent = null;

				}



				// GetInt returns 0 for a missing key, so any positive first score becomes the
				// record.
				if (PlayerPrefs.GetInt ("highestScore") < score) {

					PlayerPrefs.SetInt ("highestScore", score);
					
				}
				gameEndHighestScore.text = PlayerPrefs.GetInt ("highestScore").ToString ();

				CurrentScore.text = score.ToString ();



				TileManager.Instance.tileMaterial.color = new Color (0.235f, 0.831f, 0.949f);

			}

		}
	}

	public void replayButton(){


		GameObject.FindGameObjectWithTag ("ad").GetComponent<GoogleMobileAdsDemoScript> ().ShowInterstitial ();


		Application.LoadLevel (Application.loadedLevel);
	}



	public void homeButton(){

		GameObject.FindGameObjectWithTag ("ad").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial ();



		Application.LoadLevel ("menu");
	
	}

}
