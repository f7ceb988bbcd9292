/*
 * Image on the more-apps button that picks its image name at random after its base Perform has
 * finished.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.CommonLinks
{
    public class ButtonMoreAppsLabel : Image, IAssemblySprite
    {
        #region AssemblySprite

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2; on 2
            // neither case matches and imageName keeps the value it had.
            var randomNumber = UnityEngine.Random.Range(0, 3);
            switch (randomNumber)
            {
                case 0:
                    imageName = "btn_recommend_icon_burger";
                    break;
                case 1:
                    imageName = "icon_LB_224";
                    break;
            }
        }

        #endregion
    }
}
