/*
 * Title text of the dialog, created by Content only when a title is set; its Prepare reads
 * position, text and font size from Container.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Dialog
{
    public class ContentTitle : Text
    {
        #region Assembly

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() => {
                // The title's centre lies a title margin, half the font size and the padding below
                // the content's top edge.
                position = Container.instance.CalculatePositionContentTitle();

                text = Container.instance.textTitle;
                fontSize = Container.instance.fontSizeTitle;

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        #endregion
    }
}
