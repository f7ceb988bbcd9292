using UnityEngine;

namespace ZennoVik.UI.Menu
{

	/// <summary>
	/// 広告を表すコンポーネントクラスです。
	/// </summary>
	public class Advertise : ZennoVik.Assemblies.Core.Rect
	{
		public Advertise() : base()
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

			// The airship and frame are created only after the base Perform has finished.
			Instantiate<AdvertiseAirship>();
			Instantiate<AdvertiseFrame>();
		}


		/// <summary>
		/// 広告を表示します。
		/// </summary>

		public void Show()
		{
			// Slides to x = -150 over 1 s, overshooting a little because of the easeOutBack curve.
			MoveToX(-150.0f, 1.0f, ZennoVik.Tweens.EaseType.easeOutBack);
		}
	} // class Advertise
} // namespace ZennoVik.UI.Menu
