/*
 * Drives the game from text commands read line by line from standard input, printing one status
 * line for each. Each command acts on the stubbed engine or on the current scene's controller, and
 * the command then runs a number of frames at 60 per second. When a frame swaps PlayerLoop.scene
 * for a new list (a level load), Build recreates that scene's objects and controller before the
 * next frame. Status then describes whichever controller is current. The static fields built and
 * controller carry the last built scene between calls, so a level must be loaded before the first
 * Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// The scene list Build last filled; it is compared by reference with PlayerLoop.scene to
	/// notice that a level load has put a new list in place.
	/// </summary>
	static List<GameObject> built;
	static MonoBehaviour controller;

	public static void Main () {
		Application.LoadLevel ("MainMenu");
		// Wait 0 asks for no frames, but since nothing is built yet the loop still builds the menu
		// and runs one frame so its Start runs.
		Console.WriteLine (Run ("wait 0"));
		string line;
		while ((line = Console.ReadLine ()) != null)
			Console.WriteLine (Run (line));
	}

	public static string Run (string line) {
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		try {
			frames = Command (words);
		} catch (Exception e) {
			return "error: " + e.GetBaseException ().Message;
		}
		// Runs past the requested count for as long as a frame has loaded a new level, so the
		// status on return describes a built scene; "wait 1" gives 60 frames, and other commands
		// give one.
		for (int i = 0; i < frames || built != PlayerLoop.scene; i++) {
			if (built != PlayerLoop.scene)
				Build ();
			PlayerLoop.Frame (1 / 60f);
			// Key and button presses are cleared after the frame, so each lasts exactly one frame.
			Input.down = null;
			InputManager.down = null;
		}
		return Status ();
	}

	static int Command (string[] words) {
		switch (words.FirstOrDefault ()) {
		case "tap":
			// Calls a public method of the current controller by name, parsing any further words
			// as int arguments: "tap PlayGame 3" invokes PlayGame(3). An unknown name fails the
			// call, and Run reports it as an error line.
			controller.GetType ().GetMethod (words [1]).Invoke (controller, words.Skip (2).Select (word => (object)int.Parse (word)).ToArray ());
			break;
		case "escape":
			Input.down = KeyCode.Escape;
			break;
		case "button":
			InputManager.down = words [1];
			break;
		case "answer":
			MobileNativeMessage.Answer (Enum.Parse<MNDialogResult> (words [1]));
			break;
		case "pref":
			PlayerPrefs.SetInt (words [1], int.Parse (words [2]));
			break;
		case "walk":
			// Moves the hero directly, which relies on the stub Transform exposing position as a
			// field.
			HeroController.instance.transform.position.x += float.Parse (words [1]);
			break;
		case "kill":
			var level = LevelController.instance;
			// Takes the first tracked enemy as if shot, then adds 100 points before the level
			// re-checks its state; with no enemy listed this throws and Run reports an error.
			var enemy = level.CurrentListEnemy [0];
			level.CurrentListEnemy.Remove (enemy);
			GameObject.Destroy (enemy);
			level.Point += 100;
			level.CheckCurrentState ();
			break;
		case "wait":
			// Seconds become frames at 60 per second, truncated: "wait 0.5" gives 30 frames and
			// "wait 0.02" gives 1.
			return (int)(float.Parse (words [1]) * 60);
		default:
			throw new ArgumentException ("unknown command");
		}
		return 1;
	}

	/// <summary>
	/// Rebuilds by hand the objects and references that each level's controller expects; any level
	/// name other than the three checked gets a main menu.
	/// </summary>
	static void Build () {
		built = PlayerLoop.scene;
		var name = Application.loadedLevelName;
		if (name == "LevelSelect") {
			var select = new GameObject (name).AddComponent<LevelSelectController> ();
			// Six level buttons start inactive for the controller to reveal.
			select.LevelButton = Enumerable.Range (1, 6).Select (i => Make ("Level " + i, 0, false)).ToArray ();
			controller = select;
		} else if (name == "Gameplay") {
			new GameObject ("Hero").AddComponent<HeroController> ();
			var level = new GameObject (name).AddComponent<LevelController> ();
			level.BirdObj = (GameObject)Resources.Load ("Bird");
			// The SelfDestroy goes on the prefab itself, so every instantiated bird carries a copy
			// of it.
			level.BirdObj.AddComponent<SelfDestroy> ().Time = 4;
			// Spawn points at x 0 and x 12.
			level.SpawnPoints = new [] { Make ("Spawn 1"), Make ("Spawn 2", 12) };
			level.GoGo = Make ("GoGo", 5);
			level.NextState = new GameObject ("NextState");
			level.PointText = new GameObject ("Point").AddComponent<Text> ();
			level.bg = new GameObject ("Background").AddComponent<MeshRenderer> ();
			level.mats = Enumerable.Range (1, 5).Select (i => new Material { name = "Level " + i }).ToArray ();
			level.Overlay = Make ("Overlay", 0, false);
			level.PausePanel = Make ("PausePanel", 0, false);
			controller = level;
		} else if (name == "GameOver") {
			controller = new GameObject (name).AddComponent<GameOverController> ();
		} else {
			controller = new GameObject (name).AddComponent<MainMenuController> ();
		}
	}

	static GameObject Make (string name, float x = 0, bool active = true) {
		var gameObject = new GameObject (name) { activeSelf = active };
		gameObject.transform.position = new Vector3 (x, 0, 0);
		return gameObject;
	}

	static string Status () {
		switch (controller) {
		case MainMenuController:
			return "MainMenu: rated " + PlayerPrefs.GetInt ("rated");
		case LevelSelectController select:
			return "LevelSelect: levels shown " + select.LevelButton.Count (button => button.activeSelf);
		case LevelController level:
			return $"Gameplay: background {level.bg.material.name}, enemies {level.CurrentListEnemy.Count}, birds {PlayerLoop.scene.Count (g => g.name == "Bird")}, point {level.PointText.text}, go {level.GoGo.activeSelf}, time {Time.timeScale}, pause {level.PausePanel.activeSelf}";
		default:
			// Also reached when no controller is set; it reads the results GameOverController
			// keeps in static fields.
			return $"GameOver: win {GameOverController.win}, point {GameOverController.point}";
		}
	}
}
