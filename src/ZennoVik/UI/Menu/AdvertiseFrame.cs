using UnityEngine;

namespace ZennoVik.UI.Menu
{

	/// <summary>
	/// 広告を表示するフレーム画像を表すクラスです。
	/// </summary>
	public class AdvertiseFrame : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public AdvertiseFrame() : base()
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

			// The image is created inside the frame, so the image finds the Advertise as its
			// ancestor.
			Instantiate<AdvertiseImage>();
		}

	} // class AdvertiseFrame
} // namespace ZennoVik.UI.Menu
