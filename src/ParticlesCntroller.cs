/*
 * Destroys its game object once the attached particle system has stopped playing.
 */
using UnityEngine;

public class ParticlesCntroller : MonoBehaviour {

	private ParticleSystem ps;

	void Start () {
		ps = GetComponent<ParticleSystem>();

	}
	

	void Update () {

		if (!ps.isPlaying) {

			Destroy (this.gameObject);

		}




	}
}
