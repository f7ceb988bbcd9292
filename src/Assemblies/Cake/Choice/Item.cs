/*
 * A sprite for one cake shape. Its prepare delegate sets imageName to the name of shape, so each
 * CakeShape member needs a sprite of the same name.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models;
using Models.Cake;
using Models.Cake.Enumerates;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Cake.Choice
{
    public class Item : global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// Must be set before the prepare delegates run, or the image name comes from the enum's
        /// default value.
        /// </summary>
        public CakeShape shape;

        public override void Prepare ()
        {
            base.Prepare ();
            this.onPrepareDelegateList.Add (() => {
                imageName = shape.ToString();
                return true;
            });
        }

		public override System.Collections.IEnumerator Perform ()
		{
			yield return base.StartCoroutine (base.Perform ());
		}
    }
}
