using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;


namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// キャラクターエフェクト02を表すクラスです。
	/// </summary>

	public class CharacterEffect02 : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public CharacterEffect02() : base()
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

				// This is only a visual layer. ChangeCostume fades it in and out.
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
	} // class CharacterEffect02
} // namespace ZennoVik.UI.Menu
