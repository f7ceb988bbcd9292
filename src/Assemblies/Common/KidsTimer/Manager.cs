/*
 * Runs the kids-timer countdown as a singleton coroutine. StartKidsTimer saves the minutes, resets
 * a seconds counter and starts Timeup, which ticks once per second up to countMax. Timeup then
 * waits until the dialog may be shown and opens the time-up Container with an Escape handler
 * registered. Pausing the app stops the coroutine, and resuming restarts it from the kept count if
 * the saved value is positive. Initialize starts the timer from the saved minutes.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using DAO.Prefs;
using System.Collections;
using UnityEngine;

namespace Assemblies.Common.KidsTimer {
	public class Manager : SingletonMonoBehaviour<Manager> {

		private UnityEngine.Coroutine timer;
		private int countMax;
		private int countVal = 0;
		private bool isDialogShowable = true;

		public void StartKidsTimer(int minutes) {

			StopKidsTimer();

			// Values below 15, such as 0, are not saved. For example, StartKidsTimer(30) saves 30
			// and counts to 1800 seconds.
			if (minutes >= 15) {
				GameDataMain.SetKidsTimerValue(minutes);
			}
			countVal = 0;
			countMax = minutes * 60;

			timer = StartCoroutine(Timeup());
		}

		public void StopKidsTimer() {

			if (timer != null) {
				StopCoroutine(timer);
				timer = null;
			}
		}

		public override void OnDestroy() {
			base.OnDestroy();
			
			if ( timer != null ) {
				timer = null;
			}
		}

		protected override void Initialize() {
			base.Initialize();

			// タイマーの設定分数.
			int minutes = GameDataMain.GetKidsTimerValue();
			if (minutes > 0)
				StartKidsTimer (minutes);
		}

		private IEnumerator Timeup() {
			while(true) {
				yield return new WaitForSeconds(1);
				// The check is >= rather than ==, because ForwardTimer can push countVal past
				// countMax. With countMax 0, time-up comes after the first second.
				if (++countVal >= countMax) break;
			}
			// The lambda compares true with the flag, so the wait lasts while
			// SetKidsTimerShowable(false) is in force.
			yield return new WaitUntil(()=> { bool result = true; return result == isDialogShowable; });
			yield return ShowKidsTimer();
		}

		private IEnumerator ShowKidsTimer() {

			Root.currentRoot.ShowContainer<Container>();
			yield return new WaitUntil(() => null != Root.currentRoot.GetContainer<Container>());

			// バックボタン登録
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(
				Root.currentRoot.GetContainer<Container>(),UnityEngine.KeyCode.Escape, OnBackKeyDown
			);
		}

		private bool OnBackKeyDown(){
			// OSによる終了を禁止する.
			return true;
		}

		private void OnApplicationPause(bool pauseStatus) {
            
			if (pauseStatus) {
				StopKidsTimer();
			} else {
				int minutes = DAO.Prefs.GameDataMain.GetKidsTimerValue();
				if (0 < minutes) {
					RestartKidsTimer();
				}
			}
        }

		private void RestartKidsTimer() {
			// Resumes counting from the kept countVal instead of starting again from zero. A
			// countdown still running, as at the resume sent when the app starts, is stopped
			// first, so only one counts.
			StopKidsTimer();
			timer = StartCoroutine(Timeup());
		}

		/// <summary>
		/// Forwards the timer.
		/// </summary>
		/// <param name="val">Seconds.</param>
		public void ForwardTimer(int val) {
			countVal+= val;
		}

		public void SetKidsTimerShowable(bool isShow) {
			isDialogShowable = isShow;
		}
	}

}
