/*
 * Back button for the menu. Once the base Perform completes, it listens for pointer-down, plays
 * the back sound and closes the menu. A delegate stored in the menu Container's onCloseMenu takes
 * over closing; without one, the current Root hides the Container directly.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Tweens;
using ZennoVik.Assemblies.Core;
using UnityEngine.EventSystems;
using ZennoVik.Libraries;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 戻るボタンを表すクラスです。
	/// </summary>

	public class ButtonBack : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public ButtonBack() : base()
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

			AddEventHandler(EventTriggerType.PointerDown, DidFingerDown);

		}

		public void DidFingerDown(PointerEventData e)
		{
			// ボタン効果音再生

			ResourceLoader.instance.PlaySE("ZennoVikMenu/SE_button_back", true);

			// メニューを閉じるイベントデリゲート起動

			if (null != Container.instance.onCloseMenu)
			{
				Container.instance.onCloseMenu();
			}
			else
			{
				// This default path is used only when no onCloseMenu delegate was assigned.
				Root.currentRoot.HideContainer<Container>();
			}
		}
	} // class ButtonBack
} // namespace ZennoVik.UI.Menu
