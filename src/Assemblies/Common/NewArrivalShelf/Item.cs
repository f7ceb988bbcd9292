/*
 * Plain sprite for one shelf item: Prepare reports ready at once and Perform only runs the base
 * coroutine, while Container sets its sheet, image, scale and position and fades it.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Common.NewArrivalShelf
{
    public class Item : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(delegate { return true; });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
