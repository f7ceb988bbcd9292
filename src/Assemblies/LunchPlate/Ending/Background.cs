/*
 * Shows the ending background, choosing its raw image from how many answers the lunch plate model
 * counts as correct.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik;
    using ZennoVik.Assemblies.Core;
    using System;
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
                // A correct count of 0 or 1 keeps "common", and above 1 the lowercased character
                // name is used. This matches the raw image Container.Prepare preloads, so both
                // choices must change together.
                string subName = "common";
                if (Models.LunchPlate.LunchPlate.instance.correct > 1)
                {
                    subName = Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower();
                }
                imageName = "LunchPlate/Ending/bg_{0}".Sprintf(subName);
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
