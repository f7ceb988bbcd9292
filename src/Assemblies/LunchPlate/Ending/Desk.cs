/*
 * Places the ending screen's desk sprite; its prepare step sets no sheet or image name of its own.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik.Assemblies.Core;
    using System.Collections;
    using UnityEngine;

    public class Desk : Image, IAssemblySprite
    {
        public Desk() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate ()
            {
                // Returns true without changing any asset names.
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
