/*
 * Shows the parent Result's movie title on one line. Line breaks are replaced by spaces, and long
 * titles are cut short.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultName : ZennoVik.Assemblies.Core.Text {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				text = GetComponentInParent<Result>().model.title;

				// NOTE: 長いとタイトル名出力で枠越えするため省略記号を付加する
				text = text.Replace(System.Environment.NewLine, " ");

				// A title of 38 or more characters keeps its first 37 characters plus an ellipsis,
				// so the shown text is at most 38 characters long.
				if (38 <= text.Length) {
					text = text.Substring(0, 37) + "…";
				}

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}
	}
}
