/*
 * Dialog telling the user how many trial tickets remain, with play, purchase and close choices.
 * Callers set currentContents and onPlay, and optionally onClose and referrer, before it is
 * prepared. Perform then builds the child sprites, lays out the count digits from stored prefs and
 * registers Escape as close. The child buttons reach this object through the static instance. Both
 * the close button and Escape go through CloseDialog, which fades out, hides the container and
 * then runs onClose, and OnClickPlay ends with CloseDialog as well.
 */
namespace Assemblies.Main.RemainTrialDialog
{
	using System;
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using ZennoVik.Utilities;
	
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		public System.Action onPlay;
		public System.Action onClose;
		/// <summary>
		/// Passed along with every analytics event this dialog sends.
		/// </summary>
		public Nullable<Models.Common.Analytics.Referrer> referrer;
		private Contents _currentContents = Contents.None;
		/// <summary>
		/// Set in Awake, so the buttons reach the most recently awakened dialog.
		/// </summary>
		private static Container _instance;
		public Contents currentContents
		{
			get
			{
				return this._currentContents;
			}
			set
			{
				if (this._currentContents != value)
				{
					this._currentContents = value;
				}
			}
		}
		public static Container instance
		{
			get
			{
				return Container._instance;
			}
		}
		public override void Awake()
		{
			Container._instance = this;
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				// Preparation reports not ready until both a content type and a play callback have
				// been supplied.
				if (this.currentContents == Contents.None || this.onPlay == null)
				{
					return false;
				}
				return true;
			}
			);
			this.didPerformDelegateList.Add(this.OnPerform);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			Models.Common.Analytics.Send("View.RemainTicketDialog", this.referrer, -1, false);
			ZennoVik.Assemblies.Core.Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, this.OnBackKeyDown);
			this.Instantiate<Background>(null, null);
			this.Instantiate<Window>(null, null);
			this.Instantiate<ButtonPurchase>(null, null);
			this.Instantiate<ButtonStart>(null, null);
			this.Instantiate<ButtonClose>(null, null);
			// Shown as one or two digit sprites. For example, 23 gives number2 at x -540 and
			// number3 at x -304, while 7 gives a single number7 at x -360.
			int times = DAO.Prefs.Purchasing.GetTicketRemain();
			if (times > 9)
			{
				Number place10 = this.Instantiate<Number>(null, null);
				place10.imageName = "number{0}".Sprintf(new object[]
				{
					times / 10
				});
				place10.position = new UnityEngine.Vector2(-540.0f, 128f);
				Number place1 = this.Instantiate<Number>(null, null);
				place1.imageName = "number{0}".Sprintf(new object[]
				{
					times % 10
				});
				place1.position = new UnityEngine.Vector2(-304.0f, 128f);
			}
			else
			{
				Number place1 = this.Instantiate<Number>(null, null);
				place1.imageName = "number{0}".Sprintf(new object[]
				{
					times
				});
				place1.position = new UnityEngine.Vector2(-360.0f, 128f);
			}
		}
		private void OnPerform()
		{
			this.FadeIn(0.25f, EaseType.linear, LoopType.none);
		}
		private bool OnBackKeyDown()
		{
			this.CloseDialog();
			return true;
		}
		public void CloseDialog()
		{
			Models.Common.Analytics.Send("Tap.RemainTicketDialog.Close", this.referrer, -1, false);
			this.sequence.InitOrLoad("CloseRemainTrialTimesDialog", false, -1).FadeOutWithWait(this, 0.25f, EaseType.linear, LoopType.none).Add(delegate()
			{
				ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<Container>();
				if (this.onClose != null)
				{
					this.onClose();
				}
			}
			).Run();
		}
		public void OnClickPlay()
		{
			Models.Common.Analytics.Send("Tap.RemainTicketDialog.Play", this.referrer, -1, false);
			// onPlay runs before the fade-out starts, and onClose follows only after the fade
			// completes.
			this.onPlay();
			this.CloseDialog();
		}
		public void OnClickPurchase()
		{
			Models.Common.Analytics.Send("Tap.RemainTicketDialog.Purchase", this.referrer, -1, false);
			// The purchase dialog is tagged with this dialog as referrer; this dialog stays open.
			Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, new Nullable<Models.Common.Analytics.Referrer>(Models.Common.Analytics.Referrer.RemainTicketDialog), 1);
		}
	}
}
