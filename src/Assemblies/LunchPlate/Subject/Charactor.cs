/*
 * Shows the chosen character on the subject screen as a sprite animation, with sheet, first image
 * and frame prefix all derived from the lunch plate model's character value.
 */
namespace Assemblies.LunchPlate.Subject
{
    using ZennoVik;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Behaviours;
    using System;
    using System.Collections;
    using UnityEngine;

    public class Charactor : Image, IAssemblySprite
    {
        private SpriteAnimation spriteAnimation;

        public Charactor() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate()
            {
                // The enum's integer plus one, padded to two digits, picks the Subject sheet, so
                // value 0 gives Parts01. The first image is the lowercased name followed by "_01".
                spriteSheetName = "LunchPlate/Subject/Parts{0:D2}".Sprintf((int)Models.LunchPlate.LunchPlate.instance.charactor + 1);
                imageName = "{0}_01".Sprintf(Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower());
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            spriteAnimation = SpriteAnimation.AddComponentTo(this, "{0}_".Sprintf(Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower()), 2, true, true);
            spriteAnimation.StartAnimation();
        }
    }
}
