/*
 * Decoration-stage background image that adds nothing to its Image base: Prepare queues a step
 * that only returns true, and Perform just waits for the base coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration
{
	public class Background : Image, IAssemblyRawImage
	{
		public Background()
		{
		}

		/// <summary>
		/// 事前準備処理
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(delegate () {

				return true;
			});
		}

		/// <summary>
		/// 実行処理
		/// </summary>
		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
