/*
 * Main background of the praise display. After its base Perform it creates four decorative
 * children: stars, label, surrounding stars and kitty. Each child then runs on its own timer: the
 * kitty starts after 0.25 s, the label after 0.75 s, and both star layers after 1 s.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;
    using UnityEngine;

    public class CorrectBackground : Image, IAssemblySprite
    {
        #region valvovel.assemblies.sprite implements
        public override void Prepare()
        {
            base.Prepare();
            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }
        #endregion

        #region valvovel.assemblies implements
        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            this.Instantiate<CorrectStars>();
            this.Instantiate<CorrectLabel>();
            this.Instantiate<CorrectStarsAround>();
            this.Instantiate<CorrectKitty>();
        }
        #endregion
    }
}
