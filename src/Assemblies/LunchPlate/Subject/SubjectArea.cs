/*
 * Places one of three subject areas by its index and adds a board with the same index. ShowItem
 * later adds the item for that index.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.LunchPlate.Subject
{
	public class SubjectArea : ZennoVik.Assemblies.Core.Rect
	{
		public int index = -1;

		public override void Prepare ()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// Indices 1, 2 and 3 give x values of -652, 0 and 652. Odd indices sit at y 144
				// and index 2 at y 308, which offsets the middle area.
				this.position = new Vector2(
					-652+652*(this.index-1),
					this.index % 2 == 1 ? 144 : 308
					);
				Board board =this.Instantiate<Board>();
				board.index = this.index;
				return true;
			});
		}

		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());
		}

		public void ShowItem()
		{
			Item item = this.Instantiate<Item>();
			// Item uses this index in its prepare lookup, which ties the item to the board of the
			// same area.
			item.boardIndex = index;
		}

	}
}
