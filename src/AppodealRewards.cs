using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;


// Used for adding a video clip to watch and get a reward
public class AppodealRewards : MonoBehaviour {
	// Object for displaying the reward
	public GameObject showReward;
	// The ads button
	public GameObject rewButton;
	// Amount of grenades in the store
	public TextMeshProUGUI grenAmountShop;
	// Text on the shop where you can see how many grenades to get
	public Text grenButText;
	// The amount of grens your receive from the video
	private int rewGrens = 2;
	// No. of times you have watched a video
	private int timesWatched = 0;
	
	
	/// <summary>
	/// Only the "menu" scene draws a reward. In other scenes rewGrens stays at 2 and the button
	/// text is left unchanged.
	/// </summary>
	void Start () {
		if (SceneManager.GetActiveScene().name == "menu") {
			RandomizeReward();
			// Show ad animation
			if (ApplicationModel1.showAd == 1) {
				GameObject.Find("Menu").GetComponent<Animator>().enabled = true; // Enable start menu animation
				ApplicationModel1.showAd = 0;
			}
		}
	}
	
	void OnEnable() {
		// These are static SDK events. OnDisable removes each handler so a disabled object is not
		// called.
		Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdClosed += OnAdClosed;
		Tapdaq.TDCallbacks.AdWillDisplay += OnAdWillDisplay;
	}
	
	void OnDisable() {
		Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
		Tapdaq.TDCallbacks.AdClosed -= OnAdClosed;
		Tapdaq.TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
	}

	void OnAdClosed(Tapdaq.TDAdEvent e) {
		// This restores full speed and volume, not whatever values were set before the ad.
		Time.timeScale = 1.0f;
		AudioListener.volume = 1f;
	}

	void OnAdWillDisplay(Tapdaq.TDAdEvent e) {
		Time.timeScale = 0f;
		AudioListener.volume = 0f;
	}

	void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward) {
		timesWatched += 1;
		
		if (rewGrens == 1) {
			showReward.GetComponent<TextMeshProUGUI>().text = "+" + rewGrens + " Grenade";
		} else {
			showReward.GetComponent<TextMeshProUGUI>().text = "+" + rewGrens + " Grenades";
		}
		showReward.SetActive (true);

		// A missing key counts as zero, so the first reward becomes the whole count.
		if (PlayerPrefs.HasKey ("grenades")) {
			PlayerPrefs.SetInt ("grenades", PlayerPrefs.GetInt("grenades") + rewGrens);
		} else {
			PlayerPrefs.SetInt ("grenades", rewGrens);
		}
		grenAmountShop.text = PlayerPrefs.GetInt("grenades").ToString();
		
		// After two validated videos the button is hidden. Otherwise a new amount is drawn for the
		// next video.
		if (timesWatched >= 2) {
			rewButton.SetActive(false);
		} else {
			RandomizeReward();
		}
	}

	IEnumerator ShowAdStart() {
		yield return new WaitForSeconds (1f);
		
	}

	//Used for changing how the reward is levels of bonus
	void RandomizeReward() {
		// The upper bound is exclusive, so rand is 0 to 3 and 3 grenades come one time in four.
		int rand = UnityEngine.Random.Range(0,4);
		if (rand == 1) {
			grenButText.text = "Watch a video and get 3 grenades!";
			rewGrens = 3;
		} else {
			grenButText.text = "Watch a video and get 2 grenades!";
			rewGrens = 2;
		}
	}

	// Used for showing the reward video
	public void ShowReward () {
		Tapdaq.AdManager.ShowRewardVideo("default");
	}
}
