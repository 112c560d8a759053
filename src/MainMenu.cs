/*
 * Shows the saved best score and drives ads: an interstitial on wake and after Play, and a banner
 * once the menu starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;




public class MainMenu : MonoBehaviour {





	public Text HighestScore;

	GameObject admob;
	GoogleMobileAdsDemoScript AdmobScript;



	// Use this for initialization

	void Awake(){

		// Set in Awake so that Start can use it.
		AdmobScript = GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ();
		AdmobScript.ShowInterstitial ();
	}
	void Start () {


		HighestScore.text = PlayerPrefs.GetInt ("highestScore").ToString ();

		AdmobScript.ShowBanner ();

	}

	


	public void playButton(){
		
		Application.LoadLevel ("game");
		AdmobScript.ShowInterstitial ();

	}



	}
