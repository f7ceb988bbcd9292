/*
 * The timer settings dialog. Perform builds the title, close button, ON/OFF icons, toggle bar,
 * minute slider, three tap areas and three minute labels, and wires their callbacks to
 * SetTimerState, SetTimerValue and CloseDialog. If a positive value is saved, Perform restores the
 * on state and that choice. The pending settings live in isTimerOn and timerValue until
 * CloseDialog applies them to Manager and destroys the parent object.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Timer window.
	/// </summary>
	public class TimerWindow : Image,IAssemblySprite {
		public bool isTimerOn = false;
		TimerOn timerOn;
		TimerOff timerOff;
		TimerSetBar setBar;

		Minute15 minute15;
		Minute30 minute30;
		Minute60 minute60;

		public int timerValue = 30;

		public TimerWindow() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			Instantiate<TimerTitle>();
			ButtonClose buttonClose = Instantiate<ButtonClose>();
			buttonClose.CloseDialog = CloseDialog;

			// ON OFF アイコン.
			timerOn = Instantiate<TimerOn>();
			timerOff = Instantiate<TimerOff>();

			TimerBar bar = Instantiate<TimerBar>();
			bar.SetTimerState = SetTimerState;

			setBar = Instantiate<TimerSetBar>();

			// 分選択エリア
			MinuteArea area15 = Instantiate<MinuteArea>();
			area15.value = 15;
			area15.position = new UnityEngine.Vector2(-320,-60);
			area15.SetTimerValue = SetTimerValue;

			MinuteArea area30 = Instantiate<MinuteArea>();
			area30.value = 30;
			area30.position = new UnityEngine.Vector2(0,-60);
			area30.SetTimerValue = SetTimerValue;

			MinuteArea area60 = Instantiate<MinuteArea>();
			area60.value = 60;
			area60.position = new UnityEngine.Vector2(320,-60);
			area60.SetTimerValue = SetTimerValue;

			// 単位.
			minute15 = Instantiate<Minute15> ();
			minute30 = Instantiate<Minute30> ();
			minute60 = Instantiate<Minute60> ();

		    // These calls must come after all the children exist, because SetTimerState and
		    // SetTimerValue touch the icons, the slider and the labels.
		    int value = DAO.Prefs.GameDataMain.GetKidsTimerValue();
		    if (value > 0) {
		        bar.isSwitchOn = true;
                // SetTimerValue then moves the knob to the saved stop. If Perform has not yet run,
                // SetTimerSwitch returns early and Perform reads this value, so the knob ends at
                // 15, 30 or 60 either way.
                setBar.value = value;
                SetTimerState(true);
                SetTimerValue(value);
		    }

			// バックボタン登録
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this,UnityEngine.KeyCode.Escape, OnBackKeyDown);
		}

		/// <summary>
		/// Raises the back key down event.
		/// </summary>
		/// <returns><c>true</c>, if back key down was ond, <c>false</c> otherwise.</returns>
		bool OnBackKeyDown(){
			// Escape closes the dialog the same way the close button does, so the chosen settings
			// are applied.
			CloseDialog();
			
			return true;
		}

		/// <summary>
		/// Stopping first keeps a running countdown from overlapping a new one. When the timer is
		/// on, StartKidsTimer counts from zero and saves timerValue. When it is off, the saved
		/// value becomes 0, so neither Initialize nor a resume restarts the timer.
		/// </summary>
		void CloseDialog() {
			Manager.instance.StopKidsTimer();
			if (isTimerOn == true) {
				Manager.instance.StartKidsTimer (timerValue);
			} else {
			    DAO.Prefs.GameDataMain.SetKidsTimerValue(0);
				Manager.instance.StopKidsTimer ();
			}

			// Destroying the parent object also removes this window and every other child under
			// it.
			UnityEngine.GameObject.Destroy(GetParent().gameObject);
		}

		/// <summary>
		/// Sets the timer state.
		/// </summary>
		/// <param name="isTimerOn">If set to <c>true</c> is timer on.</param>
		void SetTimerState(bool isTimerOn) {
			// The field holds the choice until CloseDialog runs. The slider and the minute labels
			// are hidden while the timer is off.
			this.isTimerOn = isTimerOn;

			if (isTimerOn == true) {
				timerOn.imageName = "on_1";
				timerOff.imageName = "off_0";
			} else {
				timerOn.imageName = "on_0";
				timerOff.imageName = "off_1";
			}

			setBar.gameObject.SetActive (isTimerOn);

			minute15.gameObject.SetActive(isTimerOn);
			minute30.gameObject.SetActive(isTimerOn);
			minute60.gameObject.SetActive(isTimerOn);
		}

		/// <summary>
		/// Sets the timer value.
		/// </summary>
		/// <param name="value">15 or 30 or 60.</param>
		void SetTimerValue(int value) {
			// Values other than 15, 30 or 60 still set timerValue and slide the knob to the 30
			// stop, but they leave the labels unchanged.
			timerValue = value;
			setBar.SetTimerSwitch (value);

			switch (value) {
			case 15:
				minute15.imageName = "on_15minute";
				minute30.imageName = "off_30minute";
				minute60.imageName = "off_60minute";
				break;
			case 30:
				minute15.imageName = "off_15minute";
				minute30.imageName = "on_30minute";
				minute60.imageName = "off_60minute";
				break;
			case 60:
				minute15.imageName = "off_15minute";
				minute30.imageName = "off_30minute";
				minute60.imageName = "on_60minute";
				break;

			}
		}
	}
}
