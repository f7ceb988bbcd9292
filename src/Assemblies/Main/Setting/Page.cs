/*
 * One page inside the settings scroller. It is sized to the screen width and 556 high, and
 * positioned side by side by index. Once performed, it creates a large app-icon button.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace Assemblies.Main.Setting
{
	public class Page : ZennoVik.Assemblies.Core.Rect
	{
		private int _index = -1;
		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				if (_index != value)
				{
					_index = value;
				}
			}
		}
		public static int AMOUNT = 1;
		public override void Prepare()
		{
			base.Prepare();
    		onPrepareDelegateList.Add(() => {
				// The delegate returns false until Scroller assigns the index.
				if (index == -1) return false;

    			size = new Vector2(Root.instance.screenDimension.x, 556.0f);
				// Pages sit one screen width apart. For example, index 2 on a 1080 screen is
				// placed at x 2160.
				position = new Vector2(Root.instance.screenDimension.x * index, 0.0f);
    			return true;
    		});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			Instantiate<ButtonAppIconLarge>();
		}
	}
}
