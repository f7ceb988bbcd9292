/*
 * Cream layer whose sprite follows the cake model. Prepare picks the sprite sheet and starting
 * image from the cake shape and makes the layer transparent. SetColor makes it visible and tints
 * it with the chosen cream colour. ChangeState steps through the numbered images.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Cake.RubCream 
{
    public class Cream : Image, IAssemblySprite
    {
        string shape;

        int rubState = 1;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate {
                shape = Models.Cake.Cake.instance.shape.ToString().ToLower();
                // The sheet number is the shape enum value plus one; for example, value 1 gives
                // Cake/RubCream/Parts02.
                spriteSheetName = "Cake/RubCream/Parts0{0}".Sprintf((int)Models.Cake.Cake.instance.shape + 1);
                imageName = "cream_{0}_05".Sprintf(shape);
                alpha = 0;
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

        }

        public void SetColor()
        {
            alpha = 1.0f;
            color = ColorParser.RGB(Models.Cake.Cake.instance.CreamColorHexCode());
        }

        public void ChangeState()
        {
            // Each call shows image rubState and then increments it. The first call, from
            // PhaseToRub, gives _01, and the four rub steps give _02 to _05.
            imageName = "cream_{0}_0{1}".Sprintf(shape, rubState++);
        }
    }
}
