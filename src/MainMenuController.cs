/*
 * Main menu handlers. Start builds the rate popup, the buttons load scenes, show a message or open
 * store links, and the popup's answer is saved in PlayerPrefs.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public static MobileNativeRateUs ratePopUp;

	private void OnGUI () {
	}

	void Start () {
		ratePopUp = new MobileNativeRateUs ("Like this game?", "Please rate to support future updates!");
		ratePopUp.OnComplete += OnRatePopUpClose;
		ratePopUp.SetAndroidAppUrl ("https://play.google.com/store/apps/details?id=oblera.legendofstickman");
	}

	void Update () {
	}

	/// <summary>
	/// Depends on Start having already created ratePopUp.
	/// </summary>
	public void RateUs () {
		ratePopUp.Start ();
	}

	public void PlayGame () {
		Application.LoadLevel ("LevelSelect");
	}

	public void LeaderBoard () {
		new MobileNativeMessage ("Legend of Stickman", "Comming soon ...");
	}

	public void MoreGame () {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Stick Games");
	}

	void OnRatePopUpClose (MNDialogResult result) {
		//parsing result
		switch (result) {
		// Rated and declined both store 1, and remind stores 0; any other result leaves the key
		// unchanged.
		case MNDialogResult.RATED: 
			PlayerPrefs.SetInt ("rated", 1);
			break;
		case MNDialogResult.REMIND: 
			PlayerPrefs.SetInt ("rated", 0);
			break;
		case MNDialogResult.DECLINED: 
			PlayerPrefs.SetInt ("rated", 1);
			break;
		}
	}
}
