/*
 * Picks the reward screen background: without a newly earned stamp it is bg_present_01; otherwise
 * the stamp count selects one of four images.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Reward {
    public class Background : Image, IAssemblySprite {

        public Background() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                if (Models.Common.Reward.instance.isGetStamp) {
                    int stampNum = DAO.Prefs.GameDataReward.GetStampNum();
                    // The image changes every 25 stamps and repeats every 100: 60 stamps gives 60
                    // / 25 = 2, so bg_present_03, and 100 stamps wraps back to bg_present_01.
                    this.imageName =
                        "bg_present_{0:D2}".Sprintf(1 + stampNum / 25 % 4);
                } else {
                    this.imageName = "bg_present_01";
                }

                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());
        }
    }
}
