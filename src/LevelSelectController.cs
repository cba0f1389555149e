/*
 * Unlocks level buttons up to the saved progress and starts the chosen level.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelSelectController : MonoBehaviour
{
	public	GameObject[]	LevelButton;
	void Start ()
	{

		int currentLevel = ObscuredPrefs.GetInt ("currentLevel");
		// A saved value of 2 enables buttons 0 through 2.
		for (int i = 0; i < currentLevel+1; i++) {
			LevelButton [i].SetActive (true);
		}
	}

	public void PlayGame (int level)
	{
		if (level > 5) {
			new MobileNativeMessage ("Legend of Stickman", "Comming soon ...");
		} else {
			// Buttons are numbered from 1, but LevelNum is zero-based.
			LevelController.LevelNum = level - 1;
			Application.LoadLevel ("Gameplay");
		}
	}

	void Update ()
	{

	}

	public void Back ()
	{
		Application.LoadLevel ("MainMenu");
	}
}
