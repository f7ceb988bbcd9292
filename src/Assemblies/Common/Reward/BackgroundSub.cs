/*
 * Tints the reward screen's secondary background by stamp count, using the same 25-stamp buckets
 * as Background, which repeat every 100.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;

namespace Assemblies.Common.Reward {
    public class BackgroundSub : Image, IAssemblySprite {

        public BackgroundSub() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
				int stampNum = DAO.Prefs.GameDataReward.GetStampNum();
				// Buckets 0 and 3 get the same tint; for example, 80 stamps gives 80 / 25 = 3. The
				// count is read whether or not a stamp was just earned.
				switch(stampNum / 25 % 4) {
					case 0:
						this.color = new Color32(0xff, 0xf0, 0xf7, 0xff);
						break;
					case 1:
						this.color = new Color32(0xff, 0xff, 0xff, 0xff);
						break;
					case 2:
						this.color = new Color32(0xfc, 0xd2, 0x3e, 0xff);
						break;
					case 3:
						this.color = new Color32(0xff, 0xf0, 0xf7, 0xff);
						break;
				}
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());
        }
    }
}
