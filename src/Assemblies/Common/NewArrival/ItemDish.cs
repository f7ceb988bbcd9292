/*
 * Dish image, created once inside the dish area before the items so it rises with them. It adds
 * nothing beyond the base image and a prepare delegate that returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.NewArrival
{
    public class ItemDish : Image, IAssemblySprite
    {
        public ItemDish()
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
