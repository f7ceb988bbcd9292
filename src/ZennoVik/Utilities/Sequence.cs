using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using TweenValue = ZennoVik.Tweens.Value;
using Base = ZennoVik.Assemblies.Core.Base;
using Rect = ZennoVik.Assemblies.Core.Rect;
using System;
using System.Collections.Generic;
using System.Collections;

namespace ZennoVik.Utilities {
	/// <summary>
	/// コンポーネントの時系列シーケンスを制御するユーティリティ
	/// </summary>
	public class Sequence : MonoBehaviour {
		/// <summary>
		/// 時系列
		/// </summary>
		public Dictionary<string, SequenceContainer> sequenceMap = new Dictionary<string, SequenceContainer>();						// 時系列ファイルを格納

		/// <summary>
		/// シーケンスのデリゲート
		/// </summary>
		public delegate void SequenceCallbackDelegate();

		/// <summary>
		/// シーケンスデフォルト名
		/// </summary>
		public const string	DEFAULT_NAME	= "_blank";

		public bool Exists(string sequenceName) {
			return sequenceMap.ContainsKey(sequenceName);
		}

		public bool IsRunning(string sequenceName) {
			// This is false both for unknown names and for known containers that are not running.
			// It never throws, and it leaves the container's loop and count as they are.
			return Exists(sequenceName) && sequenceMap [sequenceName].running;
		}

		/// <summary>
		/// シーケンスファイルを初期化
		/// </summary>
		/// <param name="sequenceName">設定するシーケンスファイル名</param>
		/// <param name="loop">終了処理後、繰り返すか</param>
		/// <param name="count">繰り返す回数</param>
		public SequenceContainer Init(string sequenceName = DEFAULT_NAME, bool loop = false, int count = -1) {
			// Names must be unique; registering an existing name throws. Use InitOrLoad to reuse a
			// container.
			if (sequenceMap.ContainsKey(sequenceName)) {
				throw new ZennoVikException("\"{0}\" is already initialized.".Sprintf(sequenceName));
			}
			sequenceMap [sequenceName] = new SequenceContainer(sequenceName, this);
			sequenceMap [sequenceName].loop = loop;
			sequenceMap [sequenceName].count = count;
			return sequenceMap [sequenceName];
		}

		/// <summary>
		/// シーケンスファイルを読み込む
		/// </summary>
		/// <param name="sequenceName">読み込むシーケンスファイル名</param>
		/// <param name="loop">終了処理後、繰り返すか</param>
		/// <param name="count">繰り返す回数</param>
		public SequenceContainer Load(string sequenceName = DEFAULT_NAME, bool loop = false, int count = -1) {
			// Load overwrites loop and count with its arguments, including the defaults. Calling
			// Load(name) alone therefore resets a container to non-looping with a count of -1.
			if (!sequenceMap.ContainsKey(sequenceName)) {
				throw new ZennoVikException("\"{0}\" is not initialized.".Sprintf(sequenceName));
			}
			sequenceMap [sequenceName].loop = loop;
			sequenceMap [sequenceName].count = count;
			return sequenceMap [sequenceName];
		}

		/// <summary>
		/// シーケンスファイルを初期化（または、読み込む）
		/// </summary>
		/// <param name="seqenceName">初期化（または、読み込む）シーケンスファイル名</param>
		/// <param name="loop">終了処理後、繰り返すか</param>
		/// <param name="count">繰り返す回数</param>
		public SequenceContainer InitOrLoad(string seqenceName = DEFAULT_NAME, bool loop = false, int count = -1) {
			// An existing container that is not running gets skipForRun. Every builder call then
			// returns without registering anything, so rebuilding the same chain each time adds no
			// duplicate steps. Run clears the flag.
			if (Exists(seqenceName)) {
				SequenceContainer sequenceContainer = Load(seqenceName);
				// A running container is left without skipForRun, so builder calls made on it
				// still append steps to the live run.
				if (!sequenceContainer.running) {
					sequenceContainer.skipForRun	= true;
				}
				sequenceContainer.loop	= loop;
				sequenceContainer.count	= count;
				return sequenceContainer;
			} else {
				return Init(seqenceName, loop, count);
			}
		}

		/// <summary>
		/// シーケンスファイルの削除
		/// </summary>
		/// <param name="sequenceName">削除するシーケンスファイル名</param>
		public void Remove(string sequenceName) {
			// Removing a name only drops the map entry. The container's tweens and steps are left
			// as they are.
			if (!sequenceMap.ContainsKey(sequenceName)) {
				throw new ZennoVikException("\"{0}\" is not initialized.".Sprintf(sequenceName));
			}
			sequenceMap.Remove(sequenceName);
		}

		/// <summary>
		/// シーケンスファイルをクリア
		/// </summary>
		public void Clear() {
			// Each container is cleared before the map is emptied, so their tweens are stopped and
			// destroyed as well. Coroutines that are already running are not stopped here.
			foreach (KeyValuePair<string, SequenceContainer> keyValuePair in sequenceMap) {
				keyValuePair.Value.Clear();
			}
			sequenceMap.Clear();
		}

		/// <summary>
		/// シーケンスファイルの削除
		/// </summary>
		/// <param name="sequenceContainer">停止するシーケンスファイルのコンテナ</param>
		private bool StopSequenceContainerIfNeeded(SequenceContainer sequenceContainer) {
			// Only the two stopping states are acted on. On those, the container is marked Stopped
			// and not running, and released unless keep was requested.
			if (sequenceContainer.status == SequenceContainer.Status.Stopping || sequenceContainer.status == SequenceContainer.Status.StoppingImmediately) {
				sequenceContainer.status	= SequenceContainer.Status.Stopped;
				sequenceContainer.running	= false;
				ReleaseSequenceContainerIfNotKept(sequenceContainer);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unless keep was requested, clears the container's tweens and steps and frees its name, so
		/// Init can reuse that name; a container already made anew under the name stays.
		/// </summary>
		private void ReleaseSequenceContainerIfNotKept(SequenceContainer sequenceContainer) {
			if (sequenceContainer.keep) {
				return;
			}
			sequenceContainer.Clear();
			if (sequenceMap.TryGetValue(sequenceContainer.name, out var current) && current == sequenceContainer) {
				sequenceMap.Remove(sequenceContainer.name);
			}
		}

		/// <summary>
		/// シーケンスファイルのコンテナ
		/// </summary>
		public class SequenceContainer {

			/// <summary>
			/// シーケンスデリゲート
			/// </summary>
			public delegate float SequenceDelegate();

			/// <summary>
			/// WaitForResultで用いるデリゲート
			/// </summary>
			public delegate bool WaitForResultDelegate();

			/// <summary>
			/// 状態
			/// </summary>
			public enum Status {
				Waiting,			// 待機中
				Started,			// 開始
				Stopping,			// 停止中
				StoppingImmediately,// 停止中(tweenも即時停止)
				Stopped,			// 停止完了
			}

			private Status		_status;											// 現在の状態
			private bool		_loop;												// ループするか
			/// <summary>
			/// -1 means unlimited repeats when loop is set. Any other value is the number of extra
			/// passes allowed before the run ends.
			/// </summary>
			private int			_count			= -1;								// ループする回数
			private bool		_keep;												// 削除するか
			private bool		_running;											// 動いているか
			/// <summary>
			/// While this is set, every builder method returns without registering anything, and
			/// the coroutine passes over steps without invoking them.
			/// </summary>
			private bool		_skipForRun;
			private WaitForResultDelegate	_waitForResultDelegate;					// Waitに用いるデレゲート
			private Dictionary<Assemblies.Core.Base, Dictionary<string, Tweens.Base>>	_tweenMapMap = new Dictionary<Assemblies.Core.Base, Dictionary<string, Tweens.Base>>();		// tweenのマップ
			private string					_name = string.Empty;				// 名前
			private Sequence				_sequence;							// 独自のインスタンス
			private List<SequenceDelegate>	_cachedSequenceDelegate = new List<SequenceDelegate>();	// sequenceDelegateのキャッシュ
			private Dictionary<SequenceCallbackDelegate, SequenceDelegate>	_addedCallbackMap = new Dictionary<SequenceCallbackDelegate, SequenceDelegate>();	// the step Add made for each callback, for Remove

			/// <summary>
			/// シーケンスファイルのコンテナのコンストラクタ
			/// </summary>
			/// <param name="name">設定するシーケンスファイル名</param>
			/// <param name="sequence">擬似的なインスタンス（UnityEngineのやつ）</param>
			public SequenceContainer(string name, Sequence sequence) {
				this.name						= name;
				waitingForFinishPlayMap			= new Dictionary<string, bool>();
				status							= Status.Waiting;
				this.sequence					= sequence;
			}

			/// <summary>
			/// シーケンスファイルに登録されているコールバックに登録
			/// </summary>
			public event SequenceDelegate sequenceDelegate;

			/// <summary>
			/// 状態
			/// </summary>
			public Status status {
				get {
					return _status;
				}
				set {
					if (_status != value) {
						_status = value;
					}
				}
			}

			/// <summary>
			/// ループするか
			/// </summary>
			public bool loop {
				get {
					return _loop;
				}
				set {
					if (_loop != value) {
						_loop = value;
					}
				}
			}

			/// <summary>
			/// ループする回数
			/// </summary>
			public int count {
				get {
					return _count;
				}
				set {
					if (_count != value) {
						_count = value;
					}
				}
			}

			/// <summary>
			/// 削除するか
			/// </summary>
			public bool keep {
				get {
					return _keep;
				}
				set {
					if (_keep != value) {
						_keep = value;
					}
				}
			}

			/// <summary>
			/// 動いているか
			/// </summary>
			public bool running {
				get {
					return _running;
				}
				set {
					if (_running != value) {
						_running = value;
					}
				}
			}
			/// <summary>
			/// シーケンスデリゲートの数
			/// </summary>
			public int delegateCount {
				get {
					// The invocation list is built twice per read. The coroutine reads this on
					// every step, so the cost grows with the number of steps.
					return GetSequenceDelegateList() == null ? 0 : GetSequenceDelegateList().Length;
				}
				private set {
				}
			}

			/// <summary>
			/// スキップして実行
			/// </summary>
			public bool skipForRun {
				get {
					return _skipForRun;
				}
				set {
					if (_skipForRun != value) {
						_skipForRun = value;
					}
				}
			}

			/// <summary>
			/// WaitForResultし終わるまで待機し続ける
			/// </summary>
			public WaitForResultDelegate waitForResultDelegate {
				get {
					return _waitForResultDelegate;
				}
			}

			/// <summary>
			/// WaitForResultするためのフラグ
			/// </summary>
			public Dictionary<string, bool> waitingForFinishPlayMap {
				get;
				set;
			}

			/// <summary>
			/// tweenのマップ
			/// </summary>
			public Dictionary<Assemblies.Core.Base, Dictionary<string, Tweens.Base>> tweenMapMap {
				get {
					return _tweenMapMap;
				}
				set {
					if (_tweenMapMap != value) {
						_tweenMapMap = value;
					}
				}
			}

			public string name {
				get {
					return _name;
				}
				set {
					if (_name != value) {
						_name = value;
					}
				}
			}

			public Sequence sequence {
				get {
					return _sequence;
				}
				set {
					if (_sequence != value) {
						_sequence = value;
					}
				}
			}

			/// <summary>
			/// Sequence delegate list for caching
			/// </summary>
			public List<SequenceDelegate> cachedSequenceDelegate {
				get {
					return _cachedSequenceDelegate;
				}
				set {
					if (_cachedSequenceDelegate != value) {
						_cachedSequenceDelegate = value;
					}
				}
			}

			/// <summary>
			/// コールバックデリゲートをシーケンスに追加
			/// </summary>
			/// <param name="callback">追加するコールバック</param>
			public SequenceContainer Add(SequenceCallbackDelegate callback) {
				if (skipForRun) {
					return this;
				}

				// The callback is wrapped so that it returns -1. This means no timed wait, so the
				// next step follows at the next end of frame.
				SequenceDelegate callback1 = delegate() {
					callback();
					return -1;
				};
				// The multicast delegate and the list are kept in step. The delegate supplies
				// order and indexing, and the list lets Clear unsubscribe each entry.
				sequenceDelegate += callback1;
				cachedSequenceDelegate.Add(callback1);
				_addedCallbackMap[callback] = callback1;
				return this;
			}
			/// <summary>
			/// コールバックデリゲートをシーケンスに追加(完了を待つ)
			/// </summary>
			/// <param name="callback">追加するコールバック</param>
			public SequenceContainer AddWithWait(SequenceDelegate callback) {
				if (skipForRun) {
					return this;
				}

				// The caller's return value is used directly as the wait in seconds. Return zero
				// or a negative value to move straight to the predicate check.
				sequenceDelegate += callback;
				cachedSequenceDelegate.Add(callback);
				return this;
			}
			/// <summary>
			/// 一定時間待機
			/// </summary>
			/// <param name="duration">待機する時間</param>
			public SequenceContainer Wait(float duration) {
				if (skipForRun) {
					return this;
				}

				// The duration is captured when the step is registered. The coroutine waits that
				// many seconds of Time.deltaTime after the step runs.
				SequenceDelegate callback1 = delegate() {
					return duration;
				};
				sequenceDelegate += callback1;
				cachedSequenceDelegate.Add(callback1);
				return this;
			}
			public SequenceContainer WaitForInstantiate(Base component) {
				if (skipForRun) {
					return this;
				}

				SequenceDelegate callback1 = delegate() {
					return (null != component) ? -1 : 0;
				};
				sequenceDelegate += callback1;
				cachedSequenceDelegate.Add(callback1);
				return this;
			}
			/// <summary>
			/// WaitForResultの待機を行うコールバックを登録
			/// </summary>
			/// <param name="callback">WaitForResultの待機を行うコールバック</param>
			public SequenceContainer WaitForResult(WaitForResultDelegate callback) {
				if (skipForRun) {
					return this;
				}

				// The predicate is stored only when this step runs, not when it is registered. It
				// then holds this step and later ones until it returns true.
				SequenceDelegate sequenceCallback = delegate() {
					_waitForResultDelegate = callback;
					return -1;
				};
				sequenceDelegate += sequenceCallback;
				cachedSequenceDelegate.Add(sequenceCallback);
				return this;
			}
			private delegate Tweens.Base RunTweenDelegate();
			private SequenceContainer AddTweenSequence(Base assembly, RunTweenDelegate runTweenDelegate, bool wait = false) {
				// This wraps a single tween into a one-element array so that both overloads share
				// one registration path.
				RunTweensDelegate runTweensDelegate = delegate() {
					return new Tweens.Base[] {runTweenDelegate()};
				};
				return AddTweenSequence(assembly, runTweensDelegate, wait);
			}
			private delegate Tweens.Base[] RunTweensDelegate();
			private SequenceContainer AddTweenSequence(Base assembly, RunTweensDelegate runTweensDelegate, bool wait = false) {
				if (skipForRun) {
					return this;
				}

				// The tween is created when the step runs, not when it is registered. Any starting
				// value the tween reads is therefore the value at that moment in the sequence.
				SequenceDelegate callback = delegate() {
					// Tweens are grouped per target and then by tween ID. A new tween with an
					// existing ID replaces the older entry.
					if (!_tweenMapMap.ContainsKey(assembly)) {
						_tweenMapMap [assembly] = new Dictionary<string, Tweens.Base>();
					}
					Tweens.Base[] tweenArray = runTweensDelegate();
					// tween生成
					string[] tweenIDs = new string[tweenArray.Length];
					for (int i = 0; i < tweenArray.Length; i++) {
						Tweens.Base tween = tweenArray[i];
						_tweenMapMap[assembly][tween.ID] = tween;
						tweenIDs[i] = tween.ID;
					}
					// Only the WithWait variants install a completion predicate. Plain variants
					// return -1 and the next step begins on the following end of frame.
					if (wait) {
						// tweenの完了待ち
						_waitForResultDelegate = delegate() {
							bool result = true;
							foreach (string tweenID in tweenIDs) {
								Tweens.Base tween = _tweenMapMap[assembly][tweenID];
								// A tween counts as unfinished while its map entry still compares
								// non-null. Destroyed Unity objects compare equal to null, so the
								// predicate is true once every tracked tween is gone.
								if ((null != assembly) && (null != tween)
									&& _tweenMapMap.ContainsKey(assembly) && _tweenMapMap[assembly].ContainsKey(tween.ID) && (null != _tweenMapMap[assembly][tween.ID])) {
									result = false;
									break;
								}
							}
							return result;
						};
					}
					// A return of -1 means there is no timed wait. Completion is governed only by
					// the predicate above, if one was set.
					return -1;
				};
				sequenceDelegate += callback;
				cachedSequenceDelegate.Add(callback);
				return this;
			}

			/// <summary>
			/// tweenを適用する
			/// </summary>
			/// <param name="duration">tweenの時間</param>
			/// <param name="callback">値を更新するコールバック</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer Tween(Base assembly, float duration, TweenValue.OnUpdateTweenValueDelegate callback, bool isReverse = false, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.Tween(duration, callback, isReverse, easeType, loopType);
				});
			}
			/// <summary>
			/// tweenを適用し、完了を待つ
			/// </summary>
			/// <param name="duration">tweenの時間</param>
			/// <param name="callback">値を更新するコールバック</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer TweenWithWait(Base assembly, float duration, TweenValue.OnUpdateTweenValueDelegate callback, bool isReverse = false, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.Tween(duration, callback, isReverse, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 移動する
			/// </summary>
			/// <param name="from">移動前位置</param>
			/// <param name="to">移動後位置</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer Move(Base assembly, Vector3 from, Vector3 to, float duration, EaseType easeType = EaseType.easeInOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.Move(from, to, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 移動し、完了を待つ
			/// </summary>
			/// <param name="from">移動前位置</param>
			/// <param name="to">移動後位置</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveWithWait(Base assembly, Vector3 from, Vector3 to, float duration, EaseType easeType = EaseType.easeInOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.Move(from, to, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveTo(Base assembly, float x, float y, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				// The current local z is read when this is called, not when the tween starts.
				return MoveTo(assembly, x, y, assembly.transform.localPosition.z, duration, easeType, loopType);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="z">移動させる座標（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveTo(Base assembly, float x, float y, float z, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveTo(x, y, z, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToWithWait(Base assembly, float x, float y, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return MoveToWithWait(assembly, x, y, assembly.transform.localPosition.z, duration, easeType, loopType);
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="z">移動させる座標（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToWithWait(Base assembly, float x, float y, float z, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveTo(x, y, z, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="vector">移動させる座標</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveTo(Base assembly, Vector3 vector, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveTo(vector, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="vector">移動させる座標</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToWithWait(Base assembly, Vector3 vector, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveTo(vector, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToX(Base assembly, float x, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToX(x, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動させる座標（x）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToXWithWait(Base assembly, float x, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToX(x, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToY(Base assembly, float y, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToY(y, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="y">移動させる座標（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToYWithWait(Base assembly, float y, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToY(y, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 直線的に移動する
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="z">移動させる座標（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToZ(Base assembly, float z, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToZ(z, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 直線的に移動し、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="z">移動量（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveToZWithWait(Base assembly, float z, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveToZ(z, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveBy(Base assembly, float deltaX, float deltaY, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				// Zero is passed for z, so the relative move leaves depth unchanged.
				return MoveBy(assembly, deltaX, deltaY, 0, duration, easeType, loopType);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="z">移動量（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveBy(Base assembly, float deltaX, float deltaY, float deltaZ, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveBy(deltaX, deltaY, deltaZ, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByWithWait(Base assembly, float deltaX, float deltaY, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return MoveByWithWait(assembly, deltaX, deltaY, 0, duration, easeType, loopType);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="z">移動量（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByWithWait(Base assembly, float deltaX, float deltaY, float deltaZ, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveBy(deltaX, deltaY, deltaZ, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="vector">移動量</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveBy(Base assembly, Vector3 deltaVector, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveBy(deltaVector, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="deltaVector">相対的な移動量</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByWithWait(Base assembly, Vector3 deltaVector, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveBy(deltaVector, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByX(Base assembly, float deltaX, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByX(deltaX, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">移動量（x）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByXWithWait(Base assembly, float deltaX, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByX(deltaX, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByY(Base assembly, float deltaY, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByY(deltaY, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="y">移動量（y）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByYWithWait(Base assembly, float deltaY, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByY(deltaY, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の座標だけ動く
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="deltaZ">移動量（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByZ(Base assembly, float deltaZ, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByZ(deltaZ, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の座標だけ動き、完了を待つ
			/// </summary>
			/// <param name="assembly">移動させる対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="deltaZ">移動量（z）</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer MoveByZWithWait(Base assembly, float deltaZ, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.MoveByZ(deltaZ, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 円形に移動（XY）
			/// </summary>
			/// <param name="assembly">移動させる対象</param>
			/// <param name="radius">半径</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="isClockwise">移動方向が時計回り（右方向）か</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer CircleMove(Base assembly, float radius, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.CircleMove(radius, duration, isClockwise, loopType);
				});
			}
			/// <summary>
			/// 円形に移動し、完了を待つ（XY）
			/// </summary>
			/// <param name="assembly">移動させる対象</param>
			/// <param name="radius">半径</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="isClockwise">移動方向が時計回り（右方向）か</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer CircleMoveWithWait(Base assembly, float radius, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.CircleMove(radius, duration, isClockwise, loopType);
				}
				, true);
			}
			/// <summary>
			/// 円形に移動（XY）
			/// </summary>
			/// <param name="assembly">移動させる対象</param>
			/// <param name="radiusX">X方向半径</param>
			/// <param name="radiusY">Y方向半径</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="isClockwise">移動方向が時計回り（右方向）か</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer CircleMove(Base assembly, float radiusX, float radiusY, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.CircleMove(radiusX, radiusY, duration, isClockwise, loopType);
				});
			}
			/// <summary>
			/// 円形に移動し、完了を待つ（XY）
			/// </summary>
			/// <param name="assembly">移動させる対象</param>
			/// <param name="radiusX">X方向半径</param>
			/// <param name="radiusY">Y方向半径</param>
			/// <param name="duration">移動にかかる時間</param>
			/// <param name="isClockwise">移動方向が時計回り（右方向）か</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer CircleMoveWithWait(Base assembly, float radiusX, float radiusY, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.CircleMove(radiusX, radiusY, duration, isClockwise, loopType);
				}
				, true);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleTo(Base assembly, float x, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				// The current local z scale is read when this is called and kept as the target for
				// z.
				return ScaleTo(assembly, x, y, assembly.transform.localScale.z, duration, easeType, loopType);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="z">大きさを変える大きさ（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleTo(Base assembly, float x, float y, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleTo(x, y, z, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 指定しただけの大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToWithWait(Base assembly, float x, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return ScaleToWithWait(assembly, x, y, assembly.transform.localScale.z, duration, easeType, loopType);
			}
			/// <summary>
			/// 指定しただけの大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="z">大きさを変える大きさ（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToWithWait(Base assembly, float x, float y, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleTo(x, y, z, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="vector">大きさを変える大きさ</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleTo(Base assembly, Vector3 vector, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleTo(vector, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 指定しただけの大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="vector">大きさを変える大きさ</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToWithWait(Base assembly, Vector3 vector, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleTo(vector, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToX(Base assembly, float x, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToX(x, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 指定しただけの大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="x">大きさを変える大きさ（x）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToXWithWait(Base assembly, float x, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToX(x, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToY(Base assembly, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToY(y, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 指定しただけの大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="y">大きさを変える大きさ（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToYWithWait(Base assembly, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToY(y, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="z">大きさを変える大きさ（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToZ(Base assembly, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToZ(z, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 指定しただけの大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="z">大きさを変える大きさ（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleToZWithWait(Base assembly, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleToZ(z, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleBy(Base assembly, float ratioX, float ratioY, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				// A ratio of 1 is passed for z, so the z scale stays as it is.
				return ScaleBy(assembly, ratioX, ratioY, 1, duration, easeType, loopType);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="ratioZ">大きさを変える相対量（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleBy(Base assembly, float ratioX, float ratioY, float ratioZ, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleBy(ratioX, ratioY, ratioZ, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByWithWait(Base assembly, float ratioX, float ratioY, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return ScaleByWithWait(assembly, ratioX, ratioY, 1, duration, easeType, loopType);
			}
			/// <summary>
			/// 相対的に指定の大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="ratioZ">大きさを変える相対量（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByWithWait(Base assembly, float ratioX, float ratioY, float ratioZ, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleBy(ratioX, ratioY, ratioZ, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratio">大きさを変える相対量</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleBy(Base assembly, Vector3 ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleBy(ratio, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratio">大きさを変える相対量</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByWithWait(Base assembly, Vector3 ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleBy(ratio, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByX(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByX(ratio, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratioX">大きさを変える相対量（x）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByXWithWait(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByX(ratio, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByY(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByY(ratio, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の大きさに変え、完了を待つ
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratioY">大きさを変える相対量（y）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByYWithWait(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByY(ratio, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, y, zを持ったプロパティ。UnityEngineの場合、Vector3）</param>
			/// <param name="ratioZ">大きさを変える相対量（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByZ(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByZ(ratio, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の大きさに変える
			/// </summary>
			/// <param name="assembly">大きさを変える対象（x, yを持ったプロパティ。UnityEngineの場合、Vector2, Vector3）</param>
			/// <param name="ratioZ">大きさを変える相対量（z）</param>
			/// <param name="duration">大きさを変えるにかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ScaleByZWithWait(Base assembly, float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ScaleByZ(ratio, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToX(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToX(angle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToXWithWait(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToX(angle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToY(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToY(angle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToYWithWait(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToY(angle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToZ(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToZ(angle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="angle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateToZWithWait(Base assembly, float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateToZ(angle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の回転量で回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByX(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByX(deltaAngle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の回転量で回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByXWithWait(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByX(deltaAngle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の回転量で回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByY(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByY(deltaAngle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の回転量で回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByYWithWait(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByY(deltaAngle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 相対的に指定の回転量で回転する
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByZ(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByZ(deltaAngle, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 相対的に指定の回転量で回転し、完了を待つ
			/// </summary>
			/// <param name="assembly">回転させる対象</param>
			/// <param name="deltaAngle">アニメーション前の回転角度</param>
			/// <param name="duration">回転にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer RotateByZWithWait(Base assembly, float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.RotateByZ(deltaAngle, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// alpha値を設定する
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="alpha">透明度</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer AlphaTo(Rect assembly, float alpha, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.AlphaTo(alpha, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// alpha値を設定し、完了を待つ
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="alpha">透明度</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer AlphaToWithWait(Rect assembly, float alpha, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.AlphaTo(alpha, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 透明度を徐々に0にする
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer FadeIn(Rect assembly, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.FadeIn(duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 透明度を徐々に0にし、完了を待つ
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer FadeInWithWait(Rect assembly, float duration = 0.5f, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.FadeIn(duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 透明度を徐々に1にする
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer FadeOut(Rect assembly, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.FadeOut(duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 透明度を徐々に1にし、完了を待つ
			/// </summary>
			/// <param name="assembly">透明度を設定する対象。</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer FadeOutWithWait(Rect assembly, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.FadeOut(duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 色を変更する
			/// </summary>
			/// <param name="assembly">色を変更する対象。</param>
			/// <param name="from">変更前色</param>
			/// <param name="to">変更後色</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ColorTo(Graphic assembly, Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ColorTo(from, to, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 色を即時変更する
			/// </summary>
			/// <param name="assembly">色を変更する対象。</param>
			/// <param name="from">変更前色</param>
			/// <param name="to">変更後色</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ColorToDirect(Graphic assembly, Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ColorToDirect(from, to, duration, easeType, loopType);
				});
			}
			/// <summary>
			/// 色を変更し、完了を待つ
			/// </summary>
			/// <param name="assembly">色を変更する対象。</param>
			/// <param name="from">変更前色</param>
			/// <param name="to">変更後色</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ColorToWithWait(Graphic assembly, Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ColorTo(from, to, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// 色を即時変更し、完了を待つ
			/// </summary>
			/// <param name="assembly">色を変更する対象。</param>
			/// <param name="from">変更前色</param>
			/// <param name="to">変更後色</param>
			/// <param name="duration">変更にかかる時間</param>
			/// <param name="easeType">アニメーションの種類</param>
			/// <param name="loopType">ループを行うか。行う場合はパターン</param>
			public SequenceContainer ColorToDirectWithWait(Graphic assembly, Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none) {
				return AddTweenSequence(assembly, delegate() {
					return assembly.ColorToDirect(from, to, duration, easeType, loopType);
				}
				, true);
			}
			/// <summary>
			/// Sequenceに登録しているすべてのTweenの完了を待つ
			/// </summary>
			public SequenceContainer WaitForFinishTweenAll() {
				if (skipForRun) {
					return this;
				}

				return AddWithWait(
					delegate() {
						// This waits until every tween recorded on this container, for every
						// target, compares null. The check is not limited to tweens started by one
						// step.
						_waitForResultDelegate = delegate() {
							foreach (KeyValuePair<Base, Dictionary<string, Tweens.Base>> keyValuePair in tweenMapMap) {
								foreach (KeyValuePair<string, Tweens.Base> keyValuePair1 in keyValuePair.Value) {
									if (null != keyValuePair1.Value) {
										return false;
									}
								}
							}
							return true;
						};
						// No timed wait is used. Whether the step is done is decided only by the
						// predicate it assigns.
						return -1;
					}
				);
			}

			public delegate Base GetComponentDelegate();
			/// <summary>
			/// Sequenceに登録しているすべてのTweenの完了を待つ
			/// </summary>
			[System.Obsolete("WaitForFinishTween is instability")]
			public SequenceContainer WaitForFinishTween() {
				WaitForFinishTween(delegate() {
						// The component is looked up on the Sequence's own object each time the
						// predicate is polled.
						return sequence.GetComponent<Base>();
					});
				return this;
			}
			/// <summary>
			/// 指定したコンポーネントのTweenの完了を待つ
			/// </summary>
			[System.Obsolete("WaitForFinishTween is instability")]
			public SequenceContainer WaitForFinishTween<T>() where T: Base {
				WaitForFinishTween(delegate() {
						// This searches the whole scene on every poll until an object of type T is
						// found.
						return GameObject.FindObjectOfType<T>();
					});
				return this;
			}
			/// <summary>
			/// 指定したコンポーネントのTweenの完了を待つ
			/// </summary>
			/// <param name="component">対象とするBaseComponent</param>
			[System.Obsolete("WaitForFinishTween is instability")]
			public SequenceContainer WaitForFinishTween(Base component) {
				WaitForFinishTween(delegate() {
						return component;
					});
				return this;
			}
			/// <summary>
			/// 指定したコンポーネントのTweenの完了を待つ
			/// </summary>
			/// <param name="getComponentCallback">対象とするコンポーネントを返すcallback</param>
			[System.Obsolete("WaitForFinishTween is instability")]
			public SequenceContainer WaitForFinishTween(GetComponentDelegate getComponentCallback) {
				if (!skipForRun) {
					// これが動くまで、下の処理を停止するためのデレゲート（上の処理まで移動したら、次の処理を上に持っていくデレゲート）
					// この二つが必要になります。
					WaitForResultDelegate callback1 = delegate() {
						if (null == getComponentCallback()) {
							return false;
						} else {
							return true;
						}
					};

					// The return value 0 means no timed wait. The step only swaps the predicate.
					SequenceDelegate sequenceCallback1 = delegate () {
						_waitForResultDelegate = callback1;
						return 0;
					};
					sequenceDelegate += sequenceCallback1;
					cachedSequenceDelegate.Add(sequenceCallback1);

					// 判定をリセットして次に進む

					WaitForResultDelegate callback2 = delegate() {
						return true;
					};

					SequenceDelegate sequenceCallback2 = delegate () {
						_waitForResultDelegate = callback2;
						return 0;
					};
					sequenceDelegate += sequenceCallback2;
					cachedSequenceDelegate.Add(sequenceCallback2);
				}
				return this;
			}

			/// <summary>
			/// 指定したオーディオを再生する
			/// </summary>
			/// <param name="audioItemName">再生するオーディオ名前</param>
			/// <param name="audioSourceName">Sourceの名前</param>
			/// <param name="loop">ループするか</param>
			/// <param name="buffer">終了までの待機時間</param>
			public SequenceContainer Play(string audioItemName, string audioSourceName,
				float? buffer = null, bool loop = false) {
				if (skipForRun) {
					return this;
				}

				// 再生
				Add(delegate() {
						// The third and fourth arguments are computed from loop; one is always the
						// negation of the other.
						ResourceLoader.instance.Play(audioItemName, audioSourceName, !loop, loop);
					});
				// With no buffer, playback is started and the next step begins without waiting.
				// With a buffer, a finish-play flag step and then a timed wait of buffer seconds
				// are queued after it.
				if (null != buffer) {
					// 再生が終わるまで待つ
					WaitForFinishPlay(audioSourceName);
					// バッファとして待つ
					Wait((float)buffer);
				}
				return this;
			}

			/// <summary>
			/// 指定したオーディオを再生する
			/// </summary>
			/// <param name="audioItemName">再生するオーディオ名前</param>
			/// <param name="loop">ループするか</param>
			/// <param name="buffer">終了までの待機時間</param>
			public SequenceContainer PlayBGM(string audioClipName,
				float? buffer = null, bool loop = true) {
				return Play(audioClipName, "BGM", buffer, loop);
			}

			/// <summary>
			/// 指定したオーディオを再生する
			/// </summary>
			/// <param name="audioItemName">再生するオーディオ名前</param>
			/// <param name="loop">ループするか</param>
			/// <param name="buffer">終了までの待機時間</param>
			public SequenceContainer PlaySE(string audioClipName,
				float? buffer = null, bool loop = false) {
				return Play(audioClipName, "SE", buffer, loop);
			}

			/// <summary>
			/// 指定したオーディオを再生する
			/// </summary>
			/// <param name="audioItemName">再生するオーディオ名前</param>
			/// <param name="loop">ループするか</param>
			/// <param name="buffer">終了までの待機時間</param>
			public SequenceContainer PlayVoice(string audioClipName,
				float? buffer = null, bool loop = false) {
				return Play(audioClipName, "Voice", buffer, loop);
			}

			/// <summary>
			/// 指定したオーディオを再生する
			/// </summary>
			/// <param name="audioItemName">再生するオーディオ名前</param>
			/// <param name="loop">ループするか</param>
			/// <param name="buffer">終了までの待機時間</param>
			public SequenceContainer PlayCustom(string audioSourceName, string audioClipName,
				float? buffer = null, bool loop = false) {
				return Play(audioClipName, audioSourceName, buffer, loop);
			}

			/// <summary>
			/// 指定したオーディオを再生水
			/// </summary>
			/// <param name="audioSourceName">Sourceの名前</param>
			public SequenceContainer WaitForFinishPlay(string audioSourceName) {
				if (skipForRun) {
					return this;
				}
				SequenceDelegate callback = delegate() {
					// The step holds until the source has finished playing; the next step drops
					// the wait, as WaitForFinishTween does.
					waitingForFinishPlayMap [audioSourceName] = true;
					_waitForResultDelegate = () => !ResourceLoader.instance.IsPlaying(audioSourceName);
					return 0;
				};
				sequenceDelegate += callback;
				cachedSequenceDelegate.Add(callback);
				SequenceDelegate callback2 = () => { _waitForResultDelegate = null; return 0; };
				sequenceDelegate += callback2;
				cachedSequenceDelegate.Add(callback2);
				return this;
			}

			public SequenceContainer WaitForFinishPlayBGM() {
				return WaitForFinishPlay("BGM");
			}

			public SequenceContainer WaitForFinishPlaySE() {
				return WaitForFinishPlay("SE");
			}

			public SequenceContainer WaitForFinishPlayVoice() {
				return WaitForFinishPlay("Voice");
			}

			/// <summary>
			/// この時系列ファイルを開始する
			/// </summary>
			public SequenceContainer Run() {
				return Run(false);
			}

			/// <summary>
			/// この時系列ファイルを開始する
			/// </summary>
			/// <param name="keep">削除停止</param>
			public SequenceContainer Run(bool keep) {
				// skipForRun is cleared here so that later builder calls register again. Status is
				// set to Waiting, which clears any earlier Stopping state.
				skipForRun	= false;
				status		= SequenceContainer.Status.Waiting;
				this.keep	= keep;
				// Unity cannot start a coroutine on an inactive object. In that case the container
				// is configured but never started.
				if (!sequence.gameObject.activeSelf || !sequence.gameObject.activeInHierarchy) {
					return this;
				}
				// The coroutine belongs to the owning Sequence component. Disabling or destroying
				// that component's object ends the run without reaching Clear.
				running		= true;
				sequence.StartCoroutine(sequence.RunSequenceContainer(this));
				return this;
			}

			/// <summary>
			/// 動作中の時系列ファイル（完了までの間）で、停止（完了を保留）
			/// </summary>
			public SequenceContainer Stop() {
				// Only the status changes here. Running tweens carry on, and the coroutine notices
				// the stop on its next check.
				status = SequenceContainer.Status.Stopping;
				return this;
			}

			/// <summary>
			/// 動作中の時系列ファイル（完了までの間）で、即停止
			/// </summary>
			public SequenceContainer StopImmediately() {
				// StoppingImmediately also halts every tween this container has started. The
				// container is then ended by the coroutine in the same way as Stop.
				status = SequenceContainer.Status.StoppingImmediately;
				foreach (KeyValuePair<Base, Dictionary<string, Tweens.Base>> keyValuePair in _tweenMapMap) {
					foreach (KeyValuePair<string, Tweens.Base> keyValuePair1 in keyValuePair.Value) {
						keyValuePair1.Value.StopByID();
					}
				}
				return this;
			}

			/// <summary>
			/// ログを出力する
			/// </summary>
			public SequenceContainer Log(string format, params object[] replacements) {
				if (skipForRun) {
					return this;
				}

				// The message is formatted when the step runs, so the replacement values are read
				// at that time.
				SequenceDelegate callback1 = delegate() {
					Debug.Log(format.Sprintf(replacements));
					return 0;
				};

				sequenceDelegate += callback1;
				cachedSequenceDelegate.Add(callback1);
				return this;
			}

			/// <summary>
			/// 任意の処理をシーケンスから削除
			/// </summary>
			public SequenceContainer Remove(SequenceCallbackDelegate callback) {
				if (skipForRun) {
					return this;
				}
				SequenceDelegate sequenceCallback;
				if (_addedCallbackMap.TryGetValue(callback, out sequenceCallback)) {
					sequenceDelegate -= sequenceCallback;
					cachedSequenceDelegate.Remove(sequenceCallback);
					_addedCallbackMap.Remove(callback);
				}
				return this;
			}

			/// <summary>
			/// デリゲートのメソッドリストを取得
			/// </summary>
			public Delegate[] GetSequenceDelegateList() {
				// This returns null rather than an empty array when no steps are registered.
				// delegateCount relies on that and reports 0.
				return sequenceDelegate == null ? null : sequenceDelegate.GetInvocationList();
			}

			/// <summary>
			/// TweenMapにある全てのTweenとSequenceに登録しているシーケンスのデリゲートを削除
			/// </summary>
			public void Clear() {
				// tweenの削除
				foreach (KeyValuePair<Base, Dictionary<string, Tweens.Base>> keyValuePair in tweenMapMap) {
					foreach (KeyValuePair<string, Tweens.Base> keyValuePair1 in keyValuePair.Value) {
						if (null != keyValuePair1.Value) {
							keyValuePair1.Value.StopByID();
							UnityEngine.Object.Destroy(keyValuePair1.Value);
						}
					}
				}
				// デリゲートを削除
				foreach (SequenceDelegate cachedSequenceDelegate in this.cachedSequenceDelegate) {
					this.sequenceDelegate -= cachedSequenceDelegate;
				}
				// The delegate is set to null after unsubscribing, so no step survives even if it
				// was added without being cached.
				sequenceDelegate = null;
				cachedSequenceDelegate.Clear();
			}
		}

		/// <summary>
		/// Coroutine that runs one container's steps in order, one at a time. A step's float return
		/// value is how many seconds to wait before the step is treated as done. Zero or a negative
		/// value means no timed wait. After any wait, the step is held until waitForResultDelegate,
		/// if set, returns true.
		/// </summary>
		private IEnumerator RunSequenceContainer(SequenceContainer sequenceContainer) {

			// ループ数を設定
			int loopCount = 0; // （ループ回数 - ループ数）ループ終了で停止

			// ループ
			for (int i = 0; true; i++) {
				// This is checked at the top of every step. Status only ends the run when it is
				// Stopping or StoppingImmediately; Waiting and Stopped let the run continue.
				if (sequenceContainer.status != SequenceContainer.Status.Started) {
					if (StopSequenceContainerIfNeeded(sequenceContainer)) {
						break;
					}
				}

				// ループ検証
				if (i >= sequenceContainer.delegateCount) {
					// A loop with no steps ends, as it has nothing to repeat.
					if (sequenceContainer.loop && 0 < sequenceContainer.delegateCount) {
						i = -1;
						// A count of -1 means repeat with no limit. Otherwise a run ends once
						// loopCount goes past count. With count 2, loopCount reaches 1, 2 and then
						// 3 after the third pass, so the steps run three times in total.
						if (-1 != sequenceContainer.count) {
							// ループ数の判定
							++loopCount;
							if (loopCount > sequenceContainer.count) {
								break;
							}
						}
						continue;
					} else {
						break;
					}
				}

				// 指定時間でスキップ予定（実行しないが、先へ進む）
				Delegate[] delegates = sequenceContainer.GetSequenceDelegateList();
				SequenceContainer.SequenceDelegate callback = (SequenceContainer.SequenceDelegate) delegates[i];
				float nextDuration	= 0;
				float time			= 0;
				// When skipForRun is set, the step is not invoked, but the loop below still runs
				// once. Steps are therefore passed over rather than executed.
				if (!sequenceContainer.skipForRun) {
					// An exception thrown by a step is logged and swallowed. nextDuration then
					// stays 0, so the sequence moves on instead of the coroutine dying.
					try {
						nextDuration = callback();
						time = 0.0f;
					} catch (Exception e) {
						string debugMessage = "Message: {0}, StackTrace: {1}".Sprintf(e.Message, e.StackTrace);
						Debug.LogError(debugMessage);
					}
				}
				while (true) {
					// The stop check is repeated on every frame of the wait. This lets Stop take
					// effect in the middle of a step rather than only between steps.
					if (SequenceContainer.Status.Started != sequenceContainer.status
						&& StopSequenceContainerIfNeeded(sequenceContainer)) {
						break;
					}

					// 待機処理（指定時間分のミリ秒を繰り返し、Updateまで残り時間で待つ）
					if (time < nextDuration) {
						yield return null;
						time += Time.deltaTime;
						continue;
					}

					// 待機処理（Updateまで待つ）
					yield return new WaitForEndOfFrame();

					// Sequenceのスキップとか
					if (sequenceContainer.skipForRun) {
						break;
					}

					// Seaquence終了まで待機
					if (null == sequenceContainer.waitForResultDelegate) {
						break;
					} else if (sequenceContainer.waitForResultDelegate()) {	// 待機終了
						break;
					}
				}
				// A stop seen during the step ends the run, looping or kept alike.
				if (SequenceContainer.Status.Stopped == sequenceContainer.status) {
					break;
				}

				// 最初に戻る
				if (i >= sequenceContainer.delegateCount - 1) {
					if (sequenceContainer.loop) {
						i = -1;
						if (-1 != sequenceContainer.count) {
							// ループ数の判定
							++loopCount;
							if (loopCount > sequenceContainer.count) {
								break;
							}
						}
					}
				}
			}
			// When the loop ends, whether it finished or was stopped, an unkept container is
			// released as on a stop, so Init and InitOrLoad build it anew. A kept container keeps
			// its steps, so InitOrLoad and Run replay them.
			sequenceContainer.running = false;
			ReleaseSequenceContainerIfNotKept(sequenceContainer);

			// 終了判定
			if (sequenceContainer.skipForRun) {
				// 実行スキップフラグにより終了したSequenceは完了判定に含めない
				yield break;
			} else if (sequenceContainer.keep) {
				// Keepフラグがたっているなら完了判定にしない
				yield break;
			} else if (sequenceContainer.loop) {
				yield break;
			}
			// フラグを登録
			if (sequenceContainer.waitingForFinishPlayMap.ContainsKey(sequenceContainer.name)) {
				sequenceContainer.waitingForFinishPlayMap[sequenceContainer.name] = false;
			}
		}
	}
}
