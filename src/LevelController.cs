/*
 * Loads the current level's wave list from a JSON resource, where each entry is a
 * whitespace-separated string of enemy prefab names, and preloads each distinct prefab once. A
 * per-frame watcher starts the next wave when the hero passes three units beyond NextState while
 * GoGo is active. The wave's names go into _spawnQueue, which MakeEnemy drains. CheckCurrentState
 * then either re-arms GoGo or ends the level. Every repeating timer is added to disposables, so
 * winning, losing or quitting stops them all at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;
using System.Linq;
using SimpleJSON;
using UnityEngine.UI;
using TouchControlsKit;

public class LevelController : MonoBehaviour {

	public static LevelController instance;

	public GameObject BirdObj;
	/// <summary>
	/// Zero-based level index, set before the scene loads; it picks both the JSON resource and the
	/// entry in mats.
	/// </summary>
	public static int LevelNum;
	public GameObject[] SpawnPoints;
	public GameObject GoGo, NextState;
	public Text PointText;
	public MeshRenderer bg;
	public Material[] mats;
	public GameObject Overlay, PausePanel;


	public List<GameObject> CurrentListEnemy = new List<GameObject> ();

	CompositeDisposable disposables = new CompositeDisposable ();

	string[] _spawnQueue;
	/// <summary>
	/// _currentWave starts at -1, so the first trigger advances it to wave 0.
	/// </summary>
	int _currentWave = -1, _point;
	JSONArray _jsonData;
	/// <summary>
	/// Maps each enemy name to its loaded prefab; filled once in Start, then read by MakeEnemy.
	/// </summary>
	Dictionary<string, GameObject> _objData = new Dictionary<string, GameObject>();
	public int Point {
		get{
			return _point;
		}

		set{
			_point = value;
			// Pads to six digits, so 42 shows as 000042, while larger values show in full.
			PointText.text = _point.ToString ("000000");
		}
	}

	void Start () {
		AudioController.Play ("Hangar Escape LOOP");
		AudioController.Play ("VOICE_ROBOTIC_MALE_Let's_Move_1_stereo");
		// Aligning NextState with GoGo places the wave trigger at GoGo's x plus 3.
		NextState.transform.position = GoGo.transform.position;
		TextAsset json = Resources.Load ("Leveldata/" + LevelNum) as TextAsset;
		_jsonData = (JSONArray)JSON.Parse (json.text);
		bg.material = mats [LevelNum];

		for (int i = 0; i < _jsonData.Count; i++) {
			// Split with no arguments breaks the entry on whitespace, giving one prefab name per
			// enemy.
			string[] split = _jsonData [i].Value.Split ();
			foreach (var item in split) {
				// Names repeat across and within waves, and adding a key that already exists to
				// the Dictionary would throw.
				if (!_objData.ContainsKey (item)) {
					_objData.Add (item, Resources.Load ("Enemy/" + item) as GameObject);
				}
			}
		}

		Debug.Log (_objData.Count);

		Observable.EveryUpdate ()
			.Subscribe (_ => {
				var p = HeroController.instance.transform.position;
				// Requiring GoGo to be active stops the trigger from firing every frame, because
				// GoGo is switched off right after a wave starts.
				if (p.x > NextState.transform.position.x + 3 && GoGo.activeSelf) {
				_currentWave++;
				_spawnQueue = _jsonData [_currentWave].Value.Split ();

				MakeEnemy ();
				GoGo.SetActive (false);
			}
		}).AddTo(disposables);

		GenBird ();
		instance = this;
	}
	public void MakeEnemy () {
		// Spawns the head of the queue after a random 0–4 whole-second delay, then calls itself,
		// so enemies come one at a time until _spawnQueue is empty.
		Observable.Timer(TimeSpan.FromSeconds(UnityEngine.Random.Range(0, 5))).Subscribe (_ => {
			if (_spawnQueue.Length > 0) {
				var g = (GameObject)GameObject.Instantiate (_objData [_spawnQueue [0]]);
				g.transform.parent = transform;
				g.transform.position = SpawnPoints [1].transform.position;
				CurrentListEnemy.Add (g);
				// Drops the head of the queue by copying the array through a list.
				List<string> t = new List<string> (_spawnQueue);
				t.RemoveAt (0);
				_spawnQueue = t.ToArray ();
				if (_spawnQueue.Length > 0)
					MakeEnemy ();
			}
		}).AddTo(disposables);
	}

	public void GenBird () {
		// The integer Random.Range excludes its maximum, so the delay is 1 to 3 seconds, and each
		// bird schedules the next until disposables is disposed.
		Observable.Timer(TimeSpan.FromSeconds(UnityEngine.Random.Range(1, 4))).Subscribe(_ => {
			var g = (GameObject)GameObject.Instantiate (BirdObj);
			// Birds enter at the same spawn point as enemies, at a random height from 0 to 3.9.
			g.transform.position = new Vector3 (SpawnPoints[1].transform.position.x, UnityEngine.Random.Range (0.0f, 3.9f), 0);
			GenBird();
		}).AddTo (disposables);
	}

	/// <summary>
	/// Call after an enemy leaves CurrentListEnemy; only an empty list and queue move on to
	/// the next wave or the win.
	/// </summary>
	public void CheckCurrentState () {
		if (CurrentListEnemy.Count == 0 && _spawnQueue.Length == 0) {
			if (_currentWave >= _jsonData.Count - 1) {
				AudioController.Play ("Win");
				GameOverController.point = Point;
				GameOverController.win = true;
				// Disposing stops the watcher and the enemy and bird timers, but the scene-load
				// timer below is not in disposables, so it still fires.
				disposables.Dispose ();
				Observable.Timer (TimeSpan.FromSeconds (2)).Subscribe (_ => {
					Application.LoadLevel ("GameOver");
				});
			} else {
				NextState.transform.position = GoGo.transform.position;
				GoGo.SetActive (true);
			}
		}
	}

	public void Lose () {
		GameOverController.win = false;
		GameOverController.point = Point;
		disposables.Dispose ();
		Observable.Timer (TimeSpan.FromSeconds (2)).Subscribe (_ => {
			Application.LoadLevel ("GameOver");
		});
	}
	void Update () {
		if (InputManager.GetButtonDown ("PauseGame") || Input.GetKeyDown (KeyCode.Escape)) {
			MobileNativeDialog dialog = new MobileNativeDialog ("Legend of Stickman", "Do you want to back to main menu?");

			dialog.OnComplete += OnDialogClose;
			// Freezes the game while the dialog is open; OnDialogClose sets the time scale back to
			// 1 for either answer.
			Time.timeScale = 0;
		}
	}
	void OnDialogClose (MNDialogResult result) {
		Time.timeScale = 1;
		switch (result) {
		case MNDialogResult.YES: 
			disposables.Dispose ();
			Application.LoadLevel ("MainMenu");
			break;
		case MNDialogResult.NO: 
			break;
		}
	}

	public void PauseGame () {
		Debug.Log ("Pause");
		Overlay.SetActive (true);
		PausePanel.SetActive (true);
		// Resume sets the time scale back to 1 and hides both panels.
		Time.timeScale = 0;
	}

	public void Resume () {
		Overlay.SetActive (false);
		PausePanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void Quit () {
		Time.timeScale = 1;
		disposables.Dispose ();
		Application.LoadLevel ("MainMenu");
	}
}
