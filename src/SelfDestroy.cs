/*
 * Destroys its GameObject after Time seconds when Time is positive; Des destroys it at once and
 * cancels any pending timer.
 */
using UnityEngine;
using UniRx;
using System;

public class SelfDestroy : MonoBehaviour {

	public int Time;
	IDisposable _timer;
	void Start () {
		if (Time > 0) {
			_timer = Observable.Timer (TimeSpan.FromSeconds (Time)).Subscribe (_ => {
				Destroy (gameObject);
			});
		}
	}

	public void Des () {
		if (_timer != null)
			_timer.Dispose ();
		Destroy (gameObject);
	}
	void Update () {

	}
}
