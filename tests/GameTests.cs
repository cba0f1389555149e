using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	const string Level = "tap PlayGame;tap PlayGame 1;";
	StringWriter output = new StringWriter ();

	public GameTests () {
		Console.SetOut (output);
		Application.LoadLevel ("MainMenu");
		Program.Run ("wait 0");
	}

	static string Play (string lines) => lines.Split (';').Aggregate ("", (status, line) => Program.Run (line));

	[Fact]
	public void LevelWon () {
		Assert.Contains ("enemies 1", Play (Level + "walk 9;wait 5"));
		Assert.Contains ("point 000100", Play ("kill"));
		Assert.Contains ("enemies 2", Play ("wait 9"));
		Assert.Equal ("GameOver: win True, point 300", Play ("kill;kill;wait 3"));
		Assert.Contains ("[sound] Win", output.ToString ());
	}
}
