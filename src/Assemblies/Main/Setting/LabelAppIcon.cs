/*
 * A text label that shows one of four fixed app names, chosen by index. It must be given an index
 * before its prepare step can succeed.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Setting
{
	public class LabelAppIcon : Text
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
		private static readonly string[] LABELS = new string[] {
			"なりきり!!ごっこランド",
			"トーマスとパズルであそぼう！",
			"キョロちゃん海の大冒険",
			"お弁当をつくろう！"
		};
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// The prepare delegate returns false while index is still -1. An index of 4 or
				// more would fail the LABELS lookup.
				if (index == -1) return false;

				text = LABELS[index];
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
