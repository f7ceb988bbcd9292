/*
 * Places the dish sprite on the ending screen, taken from the character's numbered Choice sprite
 * sheet.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik;
    using ZennoVik.Assemblies.Core;
    using System.Collections;
    using UnityEngine;

    public class Dish : Image, IAssemblySprite
    {
        public Dish() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate()
            {
                // The sheet index is the character's integer plus one, padded to two digits, so 1
                // becomes Parts02. No image name is set here.
                spriteSheetName = "LunchPlate/Choice/Parts{0:D2}".Sprintf((int)Models.LunchPlate.LunchPlate.instance.charactor + 1);
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
