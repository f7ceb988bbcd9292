/*
 * Coaster image. Container creates six of them 328 apart at y -468 inside the coaster area and
 * uses each one's x as the landing x for the matching item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Common.NewArrival
{
    public class ItemCoaster : Image, IAssemblySprite
    {
        public ItemCoaster()
            : base()
        {

        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate()
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
