// Stand-ins for the game's plug-ins: the native popups (a device's UI), the audio player, the touch controls and the anti-cheat prefs.
using System;
using UnityEngine;

public enum MNDialogResult { YES, NO, RATED, REMIND, DECLINED }

public class MobileNativeMessage {
	public static MobileNativeMessage open;
	public event Action<MNDialogResult> OnComplete;
	string title, message;

	public MobileNativeMessage (string title, string message, bool show = true) {
		this.title = title;
		this.message = message;
		if (show)
			Show ();
	}

	protected void Show () {
		Console.WriteLine ("[popup] " + title + ": " + message);
		open = this;
	}

	public static void Answer (MNDialogResult result) {
		var popup = open;
		open = null;
		popup.Close (result);
	}

	protected virtual void Close (MNDialogResult result) { OnComplete?.Invoke (result); }
}

public class MobileNativeDialog : MobileNativeMessage {
	public MobileNativeDialog (string title, string message) : base (title, message) { }
}

public class MobileNativeRateUs : MobileNativeMessage {
	string url;

	public MobileNativeRateUs (string title, string message) : base (title, message, false) { }

	public void SetAndroidAppUrl (string url) { this.url = url; }
	public void Start () { Show (); }

	protected override void Close (MNDialogResult result) {
		if (result == MNDialogResult.RATED)
			Application.OpenURL (url);
		base.Close (result);
	}
}

public static class AudioController {
	public static void Play (string name) { Console.WriteLine ("[sound] " + name); }
}

namespace TouchControlsKit {
	public static class InputManager {
		public static string down;
		public static bool GetButtonDown (string name) => down == name;
	}
}

// Reads PlayerPrefs as it is: it obscures and decodes nothing.
namespace CodeStage.AntiCheat.ObscuredTypes {
	public static class ObscuredPrefs {
		public static int GetInt (string key) => PlayerPrefs.GetInt (key);
	}
}
