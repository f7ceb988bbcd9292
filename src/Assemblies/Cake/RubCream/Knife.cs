/*
 * Knife image that starts invisible. Show and Hide change only its alpha, so it keeps its place
 * and layout while hidden.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;

namespace Assemblies.Cake.RubCream
{
    public class Knife : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                // Hiding during preparation keeps the knife transparent from the start until Show
                // is called.
                this.Hide();

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }

        public void Show()
        {
            this.alpha = 1f;
        }

        public void Hide()
        {
            this.alpha = 0f;
        }
    }
}
