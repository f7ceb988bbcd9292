/*
 * Raw-image background for the subject screen; its prepare step only returns true and sets no
 * image name of its own.
 */
namespace Assemblies.LunchPlate.Subject
{
    using ZennoVik.Assemblies.Core;
    using System.Collections;
    using UnityEngine;

    public class Background : Image, IAssemblyRawImage
    {
        public Background() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate()
            {
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
