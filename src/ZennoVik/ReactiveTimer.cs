using UnityEngine;
using System;
using UniRx;

namespace ZennoVik
{
	/// <summary>
	/// Unity の Coroutine を内部で使っている自作タイマー機能 (Rx 対応)
	/// </summary>
	public class ReactiveTimer : IObservable<Unit>
	{
		#region constants

		/// <summary>
		/// Coroutine の更新間隔のデフォルト値
		/// </summary>
		private const float DEFAULT_OBSERVE_INTERVAL = 10; // in milliseconds.

		#endregion

		#region public methods

		/// <summary>
		/// タイマーを生成します。
		/// </summary>
		/// <param name="observeInterval">Coroutine の更新間隔</param>
		public ReactiveTimer(double observeInterval = DEFAULT_OBSERVE_INTERVAL)
			: this(TimeSpan.FromMilliseconds(0), observeInterval)
		{ }

		/// <summary>
		/// タイマーを生成します。
		/// </summary>
		/// <param name="observeInterval">Coroutine の更新間隔</param>
		/// <param name="duration">タイマーの継続時間</param>
		public ReactiveTimer(TimeSpan duration, double observeInterval = DEFAULT_OBSERVE_INTERVAL)
		{
			// Remaining time is kept in milliseconds as a double, even though the duration is a
			// TimeSpan.
			this.duration= duration;
			this.observeInterval = observeInterval;

			// Initialize prepares the timer, which stays paused until Start or Resume is called;
			// the interval polling starts there.
			Initialize();
		}

		/// <summary>
		/// タイマーのカウントを開始します。
		/// </summary>
		public void Start()
		{
			this._rpRemain.Value = this.duration.TotalMilliseconds;
			// The reference time is reset so the next tick subtracts only the time elapsed since
			// Start, not since the last tick.
			this._previousTime = Time.realtimeSinceStartup;
			this.isPausing = false;
			StartPolling();
		}

		/// <summary>
		/// タイマーのカウントを終了 (リセット) します。
		/// </summary>
		public void Stop()
		{
			// Resets the remaining time to the full duration, so a later Start counts from the
			// beginning.
			this._rpRemain.Value = this.duration.TotalMilliseconds;
			this.isPausing = true;
			StopPolling();
		}

		/// <summary>
		/// タイマーのカウントを一時中断します。
		/// </summary>
		public void Pause()
		{
			this.isPausing = true;
			StopPolling();
		}

		/// <summary>
		/// タイマーのカウントを再開します。
		/// </summary>
		public void Resume()
		{
			// Without resetting the reference time, the first tick after Resume would subtract the
			// whole paused interval.
			this._previousTime = Time.realtimeSinceStartup;
			this.isPausing = false;
			StartPolling();
		}

		/// <summary>
		/// タイマーの現在の経過時間を返します。
		/// </summary>
		/// <returns>タイマーの現在の経過時間</returns>
		public TimeSpan GetCurrentElapsedTime()
		{
			// Elapsed time is duration minus remaining; it can exceed the duration once remaining
			// goes negative.
			return TimeSpan.FromMilliseconds(this.duration.TotalMilliseconds - this._rpRemain.Value);
		}

		/// <summary>
		/// タイマーの継続時間を設定します。
		/// </summary>
		/// <param name="duration">タイマーの継続時間</param>
		public void SetDuration(TimeSpan duration)
		{
			this.duration = duration;
			this._rpRemain.Value = duration.TotalMilliseconds;
		}

		/// <summary>
		/// タイマーの継続時間が経過したのを判定し、通知を行います。
		/// </summary>
		/// <param name="observer">オブザーバ</param>
		/// <returns>Observable の購読者を購読解除する IDisposable</returns>
		public IDisposable Subscribe(IObserver<Unit> observer)
		{
			// Only null if Subscribe runs before Initialize, which the constructors never allow.
			if (this._rpRemain == null)
			{
				return Disposable.Empty;
			}
			// Fires once per subscription when remaining reaches zero or below; a subscriber that
			// joins after expiry still fires at once, because ReactiveProperty replays its current
			// value.
			return this._rpRemain.Where(x => x <= 0.0)
								 .Select(_ => Unit.Default)
								 .Take(1)
								 .Subscribe(observer);
		}
		#endregion

		#region private methods

		/// <summary>
		/// タイマーを初期化します。
		/// </summary>
		private void Initialize()
		{
			this._rpRemain = new ReactiveProperty<double>(this.duration.TotalMilliseconds);
		}

		/// <summary>
		/// Interval による更新を開始します。
		/// </summary>
		private void StartPolling()
		{
			StopPolling();

			// The interval subscription is kept so that Pause and Stop can dispose it.
			this._intervalSubscription = Observable.Interval(TimeSpan.FromMilliseconds(this.observeInterval))
						.Where(_ => !this.isPausing)
						.Subscribe(_ => {
							DecreaseRemain();
						});
		}

		/// <summary>
		/// Interval による更新を停止します。
		/// </summary>
		private void StopPolling()
		{
			if (this._intervalSubscription != null)
			{
				this._intervalSubscription.Dispose();
				this._intervalSubscription = null;
			}
		}

		/// <summary>
		/// タイマーの残り時間を減少させます。
		/// </summary>
		private void DecreaseRemain()
		{
			// Skips the first measurement while the reference time is still unset at 0.
			if (0 < this._previousTime)
			{
				// Seconds are converted to milliseconds; for example, 0.016 s between ticks takes
				// 16 from the remaining time.
				this._rpRemain.Value -= (Time.realtimeSinceStartup - this._previousTime) * 1000;
			}
			this._previousTime = Time.realtimeSinceStartup;
		}
		#endregion

		#region private properties

		/// <summary>
		/// タイマーのパウズ状態
		/// </summary>
		private bool isPausing = true;

		/// <summary>
		/// タイマーのデュレーション
		/// </summary>
		private TimeSpan duration = new TimeSpan();

		/// <summary>
		/// Coroutine の更新間隔
		/// </summary>
		private double observeInterval = DEFAULT_OBSERVE_INTERVAL;

		/// <summary>
		/// タイマーのデュレーション (Rx.ReactiveProperty で管理)
		/// </summary>
		private ReactiveProperty<double> _rpRemain;

		/// <summary>
		/// 前回の Coroutine 更新が行われた時刻
		/// </summary>
		private float _previousTime;

		/// <summary>
		/// Interval の購読
		/// </summary>
		private IDisposable _intervalSubscription;

		#endregion
	}
}
