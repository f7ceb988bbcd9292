/*
 * Shows the advertisement's airship as a sprite animation over two frame names. Prepare adds a
 * ready step that only returns true. Perform waits for the base Perform to finish before it
 * attaches the animation, so the image is prepared when its frames are assigned.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 広告を表示する飛行船画像を表すクラスです。
	/// </summary>

	public class AdvertiseAirship : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public AdvertiseAirship() : base()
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

			SpriteAnimation.AddComponentTo(this, new string[] { "airship_01", "airship_02" }, 2, true, true);
		}
	} // class AdvertiseAirship
} // namespace ZennoVik.UI.Menu
