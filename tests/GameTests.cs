/*
 * Plays scripted command sessions through Program.Run and checks the status lines returned along
 * with the captured console output from popups, sounds and opened links. Each test starts from a
 * freshly built main menu after one frame. Static state such as PlayerPrefs, Time.timeScale and
 * controller statics still carries over between tests that run in the same process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// From the main menu to level select, then into level 1.
	/// </summary>
	const string Level = "tap PlayGame;tap PlayGame 1;";
	StringWriter output = new StringWriter ();

	public GameTests () {
		Console.SetOut (output);
		Application.LoadLevel ("MainMenu");
		Program.Run ("wait 0");
	}

	/// <summary>
	/// Runs each semicolon-separated command in turn and returns only the last status.
	/// </summary>
	static string Play (string lines) => lines.Split (';').Aggregate ("", (status, line) => Program.Run (line));

	[Fact]
	public void RateUs () {
		// The rated pref follows each answer: RATED and DECLINED set it to 1, REMIND sets it to 0,
		// and RATED also opens the store link.
		Assert.EndsWith ("rated 1", Play ("tap RateUs;answer RATED"));
		Assert.Contains ("apps/details", output.ToString ());
		Assert.EndsWith ("rated 0", Play ("tap RateUs;answer REMIND"));
		Assert.EndsWith ("rated 1", Play ("tap RateUs;answer DECLINED"));
	}

	[Fact]
	public void MainMenuButtons () {
		Assert.StartsWith ("LevelSelect", Play ("tap LeaderBoard;tap MoreGame;tap PlayGame"));
		Assert.Matches ("Comming soon(.|\n)*open.*developer", output.ToString ());
	}

	[Fact]
	public void LevelSelect () {
		// With currentLevel at 2, three buttons show; level 6 is closed and only brings up the
		// coming-soon popup.
		Assert.EndsWith ("shown 3", Play ("pref currentLevel 2;tap PlayGame;tap PlayGame 6"));
		Assert.Contains ("Comming soon", output.ToString ());
		Assert.StartsWith ("MainMenu", Play ("tap Back"));
		Assert.Contains ("Level 3", Play ("tap PlayGame;tap PlayGame 3"));
		// Choosing level 3 gives a background named Level 3 and LevelNum 2.
		Assert.Equal (2, LevelController.LevelNum);
		Play ("tap Quit");
	}

	[Fact]
	public void LevelWon () {
		var status = Play ("tap PlayGame;tap PlayGame 5;walk 9;wait 5;kill");
		Assert.Contains ("point 000100", status);
		// Kills whenever an enemy is listed and otherwise steps one frame, at most 3000 times,
		// until the status leaves Gameplay.
		for (int frame = 0; frame < 3000 && status.StartsWith ("Gameplay"); frame++)
			status = Play (status.Contains ("enemies 0") ? "wait 0.02" : "kill");
		Assert.Equal ("GameOver: win True, point 700", status);
		Assert.Contains ("[sound] Win", output.ToString ());
	}

	[Fact]
	public void LevelLost () {
		Assert.Equal ("GameOver: win False, point 100", Play (Level + "walk 9;wait 5;kill;tap Lose;wait 3"));
	}

	[Fact]
	public void PauseResumeQuit () {
		var paused = Play (Level + "tap PauseGame;walk 9");
		Assert.EndsWith ("go False, time 0, pause True", paused);
		// Nine seconds of frames change nothing while timeScale is 0, since the scaled delta time
		// is zero.
		Assert.Equal (paused, Play ("wait 9"));
		Assert.EndsWith ("time 1, pause False", Play ("tap Resume"));
		// Quitting restores timeScale to 1 and leaves only the menu object in the new scene.
		Assert.StartsWith ("MainMenu", Play ("tap PauseGame;tap Quit;wait 4"));
		Assert.Equal (1, Time.timeScale);
		Assert.Single (PlayerLoop.scene);
	}

	[Fact]
	public void LeaveDialog () {
		// Escape and the PauseGame button both stop time and open the leave dialog; NO resumes
		// play, and YES quits to the menu.
		Assert.Contains ("time 0", Play (Level + "escape"));
		Assert.Matches ("^Gameplay.*time 1", Play ("answer NO"));
		Assert.Contains ("time 0", Play ("button PauseGame"));
		Assert.StartsWith ("MainMenu", Play ("answer YES;wait 4"));
		Assert.Single (PlayerLoop.scene);
	}

	[Fact]
	public void BirdsAndSelfDestroy () {
		Play (Level + "wait 3");
		var bird = PlayerLoop.scene.First (g => g.name == "Bird");
		// The first bird appears at the second spawn point, x 12.
		Assert.Equal (12, bird.transform.position.x);
		var kept = new GameObject ("Kept").AddComponent<SelfDestroy> ();
		// Five more seconds let the bird's SelfDestroy (Time 4) remove it, while the directly
		// added one keeps its object until Des is called.
		Play ("wait 5");
		Assert.DoesNotContain (bird, PlayerLoop.scene);
		Assert.Contains (kept.gameObject, PlayerLoop.scene);
		kept.Des ();
		Assert.DoesNotContain (kept.gameObject, PlayerLoop.scene);
		Play ("tap Quit");
	}
}
