/*
 * Initializes Unity Ads on start; watchVideo shows an ad if one is ready and otherwise opens a
 * panel that okButton closes.
 */
using UnityEngine;
using UnityEngine.Advertisements;



public class unityAds : MonoBehaviour {

	

	public GameObject noVideoPanel;

	// Use this for initialization
	void Start () {

		noVideoPanel.SetActive (false);

		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

	}
	


	public void watchVideo(){

		if (Advertisement.IsReady()) {
		
			Advertisement.Show ();
		
		} else {

			noVideoPanel.SetActive (true);
		}
	}

	public void okButton(){

		noVideoPanel.SetActive (false);
	}
}
