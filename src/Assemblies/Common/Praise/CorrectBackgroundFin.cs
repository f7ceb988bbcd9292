/*
 * Rotating background piece of the praise display. After the base Perform it turns by -360 degrees
 * around z over 4 s at a constant speed. It stops after that single turn because the loop type is
 * none.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;

    public class CorrectBackgroundFin : Image, IAssemblySprite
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

            this.RotateToZ(
                -360f,
                4f,
                EaseType.linear,
                LoopType.none
            );
        }
        #endregion
    }
}
