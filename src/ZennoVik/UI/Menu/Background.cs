using UnityEngine;

namespace ZennoVik.UI.Menu
{

	/// <summary>
	/// 背景画像を表すクラスです。
	/// </summary>
	public class Background : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public Background() : base()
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
		}


		/// <summary>
		/// 奥行きを前面にします。
		/// </summary>

		public void BringToFront()
		{
			// 500 puts the background in front and -100 puts it behind; these two values are used
			// only here.
			depth = 500.0f;
		}


		/// <summary>
		/// 奥行きを背面にします。
		/// </summary>

		public void BringToBack()
		{
			depth = -100.0f;
		}
	} // class Background
} // namespace ZennoVik.UI.Menu
