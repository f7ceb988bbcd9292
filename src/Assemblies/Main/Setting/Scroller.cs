/*
 * The horizontal strip behind the settings pages. It is three screen widths wide and 556 high, and
 * creates Page.AMOUNT pages once performed.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace Assemblies.Main.Setting
{
	public class Scroller : Image, IAssemblySprite
	{
		/// <summary>
		/// The array length is fixed from Page.AMOUNT when the object is created.
		/// </summary>
		private Page[] pages = new Page[Page.AMOUNT];
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				size = new Vector2(Root.instance.screenDimension.x * 3.0f, 556.0f);
				imageSize = size;
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			for (int i = 0; i < pages.Length; i++) {
				pages[i] = Instantiate<Page>();
				// Each page gets its index right after being created, which its prepare delegate
				// waits for.
				pages[i].index = i;
			}
		}
	}
}
