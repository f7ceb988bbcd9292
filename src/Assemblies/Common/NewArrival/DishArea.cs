/*
 * Plain rect that parents the dish and the six items, so Container can move them together with one
 * MoveByY. Its only addition is a prepare delegate that returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Common.NewArrival
{
    public class DishArea : ZennoVik.Assemblies.Core.Rect
    {
        public DishArea()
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
