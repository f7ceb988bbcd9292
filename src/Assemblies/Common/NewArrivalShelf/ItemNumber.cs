/*
 * Page indicator sprite: each instance has an id and shows item_number_on when
 * Container.instance.currentPage equals that id, otherwise item_number_off.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Common.NewArrivalShelf
{
    public class ItemNumber : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// Page this indicator stands for; only ids 1 to 3 can match, since currentPage cycles
        /// through those values.
        /// </summary>
        public int id;

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(delegate
            {
                SetPage();
                return true;
            }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void Show()
        {
            FadeIn(0.25f, ZennoVik.Tweens.EaseType.easeInOutSine);
        }

        /// <summary>
        /// Reads the Container singleton, so Container.Awake must have run first; Prepare calls
        /// this once, and it must be called again after each page change.
        /// </summary>
        public void SetPage()
        {
            if (Container.instance.currentPage == id)
            {
                imageName = "item_number_on";
            }
            else
            {
                imageName = "item_number_off";
            }
        }
    }
}
