// Stand-in for UniRx, handed on to System.Reactive: its main-thread streams, fed by PlayerLoop.Frame after the frame's Updates.
global using CompositeDisposable = System.Reactive.Disposables.CompositeDisposable;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx {
	public static class Observable {
		static Subject<long> update = new Subject<long> ();
		static HistoricalScheduler clock = new HistoricalScheduler ();

		public static IObservable<long> EveryUpdate () => update;
		public static IObservable<long> Timer (TimeSpan dueTime) => System.Reactive.Linq.Observable.Timer (dueTime, clock);

		public static void Tick () {
			// Sends Time.frameCount, where UniRx's EveryUpdate counts from 0 per subscription.
			update.OnNext (Time.frameCount);
			clock.AdvanceBy (TimeSpan.FromSeconds (Time.deltaTime));
		}
	}

	public static class DisposableExtensions {
		public static void AddTo (this IDisposable disposable, CompositeDisposable container) {
			container.Add (disposable);
		}
	}
}
