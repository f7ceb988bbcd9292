/*
 * Image for one new item. It carries two layout values that Container sets from the image name and
 * then reads back during layout and the move to the coasters.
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
    public class Item : Image, IAssemblySprite
    {
        /// <summary>
        /// Width of this item's slot in the row. The slots of all six items add up to the row width
        /// that Container centres on x 0.
        /// </summary>
        float _sizeDeltaX;
        public float sizeDeltaX
        {
            get { return _sizeDeltaX; }
            set
            {
                if (_sizeDeltaX != value)
                {
                    _sizeDeltaX = value;
                }
            }
        }

        /// <summary>
        /// Vertical shift added to the item's starting y in the layout step and to its landing y
        /// (-10) in OpenLid. It stays 0 unless Container sets it.
        /// </summary>
        float _offsetY;
        public float offsetY
        {
            get { return _offsetY; }
            set
            {
                if (_offsetY != value)
                {
                    _offsetY = value;
                }
            }
        }

        public Item()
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
