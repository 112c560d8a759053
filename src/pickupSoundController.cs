using UnityEngine;

public class pickupSoundController : MonoBehaviour {

	public AudioSource pickupSound;

	// Use this for initialization
	void Start () {

		pickupSound = GetComponent<AudioSource>();
		
	}


	/// <summary>
	/// Plays on any trigger contact; the other collider is not checked.
	/// </summary>
	void OnTriggerEnter(Collider collider){

		pickupSound.Play ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
