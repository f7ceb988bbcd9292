/*
 * Shows the in-app manual in the platform web view. OnPerform, queued in Prepare, sets the web
 * view callbacks and loads the manual URL. Perform adds the background and back button and
 * registers two Escape handlers: one switches straight to Setting, the other hides the web view
 * first. Custom-scheme links close the manual or open the agreement page in the browser. A load
 * failure shows a network error dialog with retry and reveals the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;

namespace Assemblies.Main.HowToUse
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		#region Instance
		
		private static Container _instance;
		public static Container instance{
			get {
				return _instance;
			}
		}
		
		#endregion

		#region
		/// <summary>
		/// Assigned in Perform; the load-failure callback uses it to show the button.
		/// </summary>
		private ButtonBack buttonBack;
		#endregion

		public override void Awake	()
		{
			_instance = this;
		}

		
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(()=>{
				return true;
			});
			// Registers OnPerform in the did-perform list; that is where the web view is loaded.
			this.didPerformDelegateList.Add(OnPerform);
		}

		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			// This handler switches to Setting without hiding the web view. The one registered
			// below hides it before switching.
			Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, UnityEngine.KeyCode.Escape,() => {

				Root.instance.ToggleContainer<Assemblies.Main.Setting.Container, Assemblies.Main.HowToUse.Container>(null, true, true);
				return true;
			});
			this.Instantiate<Background>();
			this.buttonBack = this.Instantiate<ButtonBack>();

			// Backキーの処理
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, UnityEngine.KeyCode.Escape, OnBackKeyDown);
		}

		private void OnPerform()
		{
			this.sequence
			.InitOrLoad("ShowHowToUseScreen", false)
				.Add(() => {
					ShowWebView();
				})
				.Run();
		}


		private bool OnBackKeyDown()
		{
			HideWebView();
			Root.instance.ToggleContainer<global::Assemblies.Main.Setting.Container, Assemblies.Main.HowToUse.Container>(null, true, true);
			return true;
		}
		
		///
		/// <method>ShowWebView</method>
		/// <summary>
		/// WebView表示処理
		/// </summary>
		private void ShowWebView()
		{
			// Sizes the web view to the root's screen dimension before any load.
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.SetSize(Root.instance.screenDimension);
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.SetCustomScheme("norlerialab");
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.onReceiveCustomScheme = (string url) => {
				
				// Links are lowercased before matching, so letter case in the incoming URL does
				// not matter. Other links of the scheme are ignored.
				switch (url.ToLower())
				{
				case "norlerialab:///manual/home":
					SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.Hide();
					// The home link hides the view, then follows the same Escape path as the back
					// key.
					Root.instance.keyEventManager.DispatchKeyUpEvent(UnityEngine.KeyCode.Escape);
					break;
				case "norlerialab:///manual/agreement":
					URL agreementUrl = new URL();
					agreementUrl.type = URL.Type.WWW;
					agreementUrl.path = I18N.GetString("URL.WWW.Path.Agreement");
					Application.OpenURL(agreementUrl.ToString());
					break;
				default:
					break;
				}
			};
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.onLoadFailure = (int code, string message) => {
				Debug.Log("Any error occured!!: [ Code: {0}, Message: {1} ]", code, message);
				// The retry delegate reloads the same manual path. The back button is shown right
				// away, so the user can leave without retrying.
				UI.ShowNetworkErrorDialog(
					delegate() {
					URL retryUrl = new URL();
					retryUrl.type = URL.Type.WebView;
					retryUrl.path = I18N.GetString("URL.WebView.Path.Manual");
					SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.Load(retryUrl.ToString());
					return true;
				}, true, "P9", 0, 0);
				this.buttonBack.Show();
			};
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.onLoadComplete = () => {
				// The view stays hidden until a page has finished loading.
				SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.Show();
			};
			URL manualUrl = new URL();
			manualUrl.type = URL.Type.WebView;
			manualUrl.path = I18N.GetString("URL.WebView.Path.Manual");
			// All three callbacks are set before this Load call, so its completion or failure
			// reaches them.
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.Load(manualUrl.ToString());
		}

		public void HideWebView()
		{
			SingletonMonoBehaviour<ZennoVik.Libraries.WebView>.instance.Hide();
		}

	}
}
