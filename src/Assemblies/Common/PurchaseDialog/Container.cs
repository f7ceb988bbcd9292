/*
 * Runs the purchase dialog, made of a dimmed backdrop, a spinner, and a web view page that reports
 * the user's choices through a custom URL scheme. Awake records the shared instance. Prepare adds
 * OnPerform to the did-perform list, and Perform registers the Escape key and creates the backdrop
 * and spinner that OnPerform then shows before loading the page. Taps on purchase, agreement and
 * privacy links go through Run, which may demand the child lock first. Every way out goes through
 * Hide, which fades the dialog, hides the web view, removes the container and calls onClosed.
 */
namespace Assemblies.Common.PurchaseDialog
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using Analytics = Models.Common.Analytics;
	using ZennoVik.UI.Dialog;
	using ZennoVik.Utilities;
	using ZennoVik.Tweens;
	using Models.Common;
	using UniRx;
	using UnityEngine;

	public class Container : ZennoVik.Assemblies.Core.Container
	{
		#region const properties
		private const string I18N_KEY_DIALOG_PURCHASE_THANKS_MESSAGE = "Dialog.PurchaseThanks.Message";
		private const string I18N_KEY_DIALOG_PURCHASE_THANKS_BUTTON_CLOSE = "Dialog.PurchaseThanks.ButtonClose";
		#endregion

		#region public/protected properties
		public System.Action onClosed;
		public System.Action onPurchased;
		/// <summary>
		/// Sent with every analytics event this dialog raises; it may be null.
		/// </summary>
		public Analytics.Referrer? referrer;
		#endregion

		#region public properties
		/// <summary>
		/// The backing field defaults to true, so purchase and link taps go through the child lock
		/// unless a caller turns it off first.
		/// </summary>
		public bool useChildLock{
			get{
				return this._useChildLock;
			}
			set{
				if (this._useChildLock != value) {
					this._useChildLock = value;
				}
			}
		}

		/// <summary>
		/// Filled into the purchase page address after the host name, so it must be set before
		/// OnPerform loads the page.
		/// </summary>
		public int mode
		{
			get { return this._Mode; }
			set { this._Mode = value; }
		}
		#endregion

		#region static properties
		public static Container instance
		{
			get { return _instance; }
		}
		#endregion

		#region valvovel.assemblies.container implements
		/// <summary>
		/// Awake overwrites the shared instance, so the static instance property always returns the
		/// most recently awakened dialog.
		/// </summary>
		public override void Awake()
		{
			_instance = this;
		}

		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});

			this.didPerformDelegateList.Add(OnPerform);
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(
				this,
				KeyCode.Escape,
				OnBackKeyDown
			);

			// The backdrop and spinner are used by OnPerform, Run and the web view callbacks, so
			// they are created here before any of those can run.
			this.background = this.Instantiate<Background>();
			this.spinner = this.Instantiate<Spinner>();
		}
		#endregion

		#region private functions
		private void OnPerform()
		{
			this.sequence.InitOrLoad("ShowPurchaseDialog")
				.Add(() => {
					this.background.Show();
					this.spinner.Show();

					this.ShowWebView();
				})
				.Run();
		}

		private void ShowWebView()
		{
			// The custom scheme set here is the prefix that every case in the switch below matches
			// against.
			WebView.instance.SetSize(new Vector2(1900, 1140));
			WebView.instance.SetCustomScheme("hellokittylab");
			WebView.instance.onReceiveCustomScheme = (string url) => {
				// The URL is lower-cased before matching, so differences in case do not matter. A
				// URL that matches no case does nothing.
				switch (url.ToLower())
				{
					case "hellokittylab:///purchase":
						Analytics.Send("Tap.PurchaseDialog.Purchase",referrer:this.referrer);
						this.Run(() => {
							// The thanks dialog appears whatever result the purchase stream emits.
							// Its close button calls onPurchased, if set, and then Hide.
							Purchasing.PurchaseAsObservable().Subscribe(result => 
							{
								this.background.Hide();
								
								WebView.instance.Hide(false);

								var closeButton = I18N.GetString(Container.I18N_KEY_DIALOG_PURCHASE_THANKS_BUTTON_CLOSE);
								ZennoVik.Utilities.UI.ShowDialog(
									I18N.GetString(Container.I18N_KEY_DIALOG_PURCHASE_THANKS_MESSAGE, string.Empty, false, true),
									textButtonPositive: closeButton,
									onSingleTapButtonPositive: () => {
										if (this.onPurchased != null)
										{
											this.onPurchased();
										}

										this.Hide();
										return true;
									}
								);
							});
						});
						break;

					case "hellokittylab:///agreement":
						Analytics.Send("Tap.PurchaseDialog.Agreement",referrer:this.referrer);
						this.Run(() => {
							var link = new URL();
							link.type = URL.Type.WWW;
							link.path = I18N.GetString("URL.WWW.Path.Agreement");
							ZennoVik.Utilities.Application.OpenURL(link.ToString());
						});
						break;

					case "hellokittylab:///privacy":
						Analytics.Send("Tap.PurchaseDialog.Privacy",referrer:this.referrer);
						this.Run(() => {
							var link = new URL();
							link.type = URL.Type.WWW;
							link.path = I18N.GetString("URL.WWW.Path.Privacy");
							ZennoVik.Utilities.Application.OpenURL(link.ToString());
						});
						break;

					case "hellokittylab:///close":
						Analytics.Send("Tap.PurchaseDialog.Close",referrer:this.referrer);
						this.Hide();
						break;
				}
			};

			// A failed load shows the network error dialog and closes this dialog, instead of
			// leaving the user on the spinner.
			WebView.instance.onLoadFailure = (int code, string message) => {
				global::Debug.Log("Any error occured!!: [ Code: {0}, Message: {1} ]", code, message);
				ZennoVik.Utilities.UI.ShowNetworkErrorDialog(null, true, "P9");
				this.Hide();
			};

			// The spinner stays up until the page has loaded. Only then is the view event sent,
			// the spinner hidden and the web view shown.
			WebView.instance.onLoadComplete = () => {
				Analytics.Send("View.PurchaseDialog",referrer:this.referrer);
			
				this.spinner.Hide();

				WebView.instance.Show();
			};

			// The address comes from a localized format string. It is filled with a host name,
			// where debug builds get the staging host, and with mode.
			WebView.instance.Load(
				StringExtension.Sprintf(
					I18N.GetString("WebView.Purchase.Url"),
					!global::Debug.isDebugBuild ? "webview.example" : "webview-stage.example",
					this.mode
				)
			);
		}

		/// <summary>
		/// When useChildLock is false, callback runs at once. Otherwise the backdrop and web view
		/// are hidden and the child lock is shown. Its first delegate restores both and then runs
		/// callback. The last delegate restores both without calling callback.
		/// </summary>
		private void Run(System.Action callback){
			if (this.useChildLock) {
				this.background.Hide();

				WebView.instance.Hide(false);
				Analytics.Send("View.ChildLock",referrer:this.referrer);
				Utilities.UI.ShowChildLock(
					() => {
						Analytics.Send("Unlock.ChildLock",referrer:this.referrer);
						this.background.Show();

						WebView.instance.Show();

						callback();
					},
					null,
					() => {
						this.background.Show();

						WebView.instance.Show();
					}
				);
			}else{
				callback();
			}
		}

		/// <summary>
		/// Escape key handler: it starts Hide and returns true.
		/// </summary>
		private bool OnBackKeyDown()
		{
			this.Hide();
			return true;
		}

		/// <summary>
		/// Fades the container out over 0.25 s and waits for the fade to finish. It then hides the
		/// web view, asks the root to hide this container type, and finally calls onClosed if one
		/// is set.
		/// </summary>
		private void Hide()
		{
			this.sequence.InitOrLoad("HidePurchaseDialog")
				.FadeOutWithWait(
					this,
					0.25f,
					EaseType.linear,
					LoopType.none
				)
				.Add(() => {
					WebView.instance.Hide(true);

					Root.currentRoot.HideContainer<Container>();

					if (this.onClosed != null)
					{
						this.onClosed();
					}
				})
				.Run();
		}
		#endregion

		#region private properties
		private bool _useChildLock = true;
		private Background background;
		private Spinner spinner;

		private int _Mode; 
		#endregion
        
		#region static properties
		private static Container _instance;
		#endregion
	}
}
