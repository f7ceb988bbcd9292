/*
 * Play button on a menu item that opens the item's introduction page in the external browser. Taps
 * on items not at the Center position are ignored. The URL is opened only from the callback handed
 * to ChildLock. Each URL piece comes from I18N with a fallback, and debug builds default to http
 * and a staging host. For example, applicationId 42 fills the path's placeholder as
 * application_id=42.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Libraries;
using ZennoVik.Assemblies;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 動画を再生するボタンを表すクラスです。
	/// </summary>

	public class ButtonMoviePlay : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public ButtonMoviePlay() : base()
		{
		}


		/// <summary>
		/// 準備処理
		/// 初期化完了時に実行されるメソッド
		/// </summary>

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				return true;
			});
		}


		/// <summary>
		/// 実行処理
		/// 準備完了時に実行されるメソッド
		/// </summary>

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, DidFingerDown);

		}


		/// <summary>
		/// ボタンが押下された時の処理です。
		/// </summary>
		/// <param name="e">E.</param>

		public void DidFingerDown(UnityEngine.EventSystems.PointerEventData e)
		{
			// 中央のアイテム以外では何もしません。

			if (this.GetItem().relativePosition != Item.RelativePosition.Center)
			{
				// Returning here also skips the sound effect.
				return;
			}


			// The sound plays at tap time, before ChildLock runs its callback.
			ResourceLoader.instance.PlaySE("ZennoVikMenu/SE_item", true);

			// 子ロック解除後のメソッドをセット

			ZennoVik.Utilities.UI.ChildLock(() => {

				// 動画再生は紹介ページのURLにすべてまかせる（アイテム種別で分岐させない）

				Application.OpenURL(I18N.GetString("webview_protocol", (Debug.isDebugBuild ? "http" : "https")) + "://" +
					I18N.GetString("webview_base_domain", (Debug.isDebugBuild ? "wv.stage.service.example" : "wv.service.example")) +
					string.Format(I18N.GetString("webview_uri_introduction_movie", "/ja_JP/common/app/introduction?application_id={0}"),
						this.GetItem().data.applicationId)
				);
			}, null
			);
		}
	} // class ButtonMoviePlay
} // namespace ZennoVik.UI.Menu
