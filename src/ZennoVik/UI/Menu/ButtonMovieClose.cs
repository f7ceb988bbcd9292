/*
 * Close button for a playing movie. On pointer-down it restores the BGM source's volume, plays the
 * back sound and hides the WebView. It then removes the movie background if the menu Container
 * still holds one, and finally destroys itself. The handler is registered only after the base
 * Perform completes.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Libraries;
using ZennoVik.Assemblies;
using ZennoVik.Behaviours;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 動画再生を閉じるボタンを表すクラスです。
	/// </summary>

	public class ButtonMovieClose : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public ButtonMovieClose() : base()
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
		/// 閉じるボタンが押下された時の処理です。
		/// </summary>
		/// <param name="ev">Ev.</param>

		public void DidFingerDown(UnityEngine.EventSystems.PointerEventData ev)
		{

			// Volume goes back to 1.0, the top of Unity's AudioSource volume range.
			ResourceLoader.instance.GetAudioSource("BGM").volume = 1.0f;

			// ボタン効果音再生

			ResourceLoader.instance.PlaySE("ZennoVikMenu/SE_button_back", true);

			// Webビュー動画再生を閉じます

			WebView.instance.Hide(true);

			// 動画背景があったら消す

			if (null != Container.instance.itemMovieBackground)
			{
				// Checked against null first, since the background may never have been created.
				GameObject.Destroy(Container.instance.itemMovieBackground.gameObject);
			}


			// この動画プレイヤーボタンを消す

			GameObject.Destroy(gameObject);
		}
	} // class ButtonMovieClose
} // namespace ZennoVik.UI.Menu
