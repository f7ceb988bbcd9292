/*
 * Left arrow of the menu. After the base Perform completes, it registers a pointer-down handler.
 * The handler plays the move sound and asks the shared menu Container to move in the Left
 * direction. Registration waits for Perform, so the handler is attached only to a prepared image.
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
	/// 左移動ボタンを表すクラスです。
	/// </summary>

	public class ButtonMoveLeft : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public ButtonMoveLeft() : base()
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

			// It reacts on pointer-down rather than on release, so the move starts as soon as the
			// finger touches.
			AddEventHandler(EventTriggerType.PointerDown, DidFingerDown);
		}


		/// <summary>
		/// 移動ボタンが押下された時の処理です。
		/// </summary>
		/// <param name="e">E.</param>

		public void DidFingerDown(PointerEventData e)
		{
			// ボタン効果音再生

			ResourceLoader.instance.PlaySE("ZennoVikMenu/SE_button_move", true);

			// 移動処理
			Container.instance.Move(Container.MoveDirection.Left);
		}
	} // class ButtonMoveLeft
} // namespace ZennoVik.UI.Menu
