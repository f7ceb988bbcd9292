/*
 * Plain coaster sprite, six of which Container creates under the coaster area; it reports ready at
 * once, and each one parents an Item so moving it carries the item.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Common.NewArrivalShelf
{
    public class ItemCoaster : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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
