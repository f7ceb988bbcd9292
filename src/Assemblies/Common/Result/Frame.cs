/*
 * Lays out the nine character cells of the results screen in a 3 by 3 grid.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;

namespace Assemblies.Common.Result {
	public class Frame : Image, IAssemblySprite {

        public Frame() {
        }

        override public void Prepare() {
			base.Prepare();

			this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            for (int i = 0; i < 9; i++) {
                var charaBg = this.Instantiate<CharaBackground>();
                // The column is i % 3 and the row is i / 3, spaced 620 across and 432 down: i = 0
                // lands at (-620, 432), i = 4 at (0, 0) and i = 8 at (620, -432).
                charaBg.position = new Vector2(
                    -620 + i % 3 * 620,
                    432 - i / 3 * 432
                );
                charaBg.index = i;
            }
        }
    }
}
