/*
 * Builds and animates the panel of cream icons. Initialize queues a half-second wait and then Show
 * on the shared sequence. It creates one CreamIcon for each color from Orange up to value 7, then
 * runs the sequence, so the icons exist before the panel slides in. Show and Hide tween only the
 * panel's X position.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Cake.Enumerates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assemblies.Cake.RubCream
{
    public class IconArea : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }

        public void Initialize()
        {
            var sequence = this.sequence.Init("Initialize");

            sequence.Wait(0.5f);
            sequence.Add(() => { this.Show(); });
            for (var i = CreamColor.Orange; (int) i <= 7; i++)
            {
                var creamIcon = this.Instantiate<CreamIcon>();

                creamIcon.creamColor = i;
                // Odd color values go in the column at x 270 and even ones at x 500, and each step
                // lowers the icon by 150; value 3, for example, lands at (270, -350).
                creamIcon.position = new Vector2(((int) i % 2) != 1 ? 500 : 270, 100 - (150 * (int) i));
            }

            sequence.Run();
        }

        public void Show()
        {
            this.MoveToX(-200f, 0.5f, EaseType.easeOutBounce, LoopType.none);
        }

        public void Hide()
        {
            this.MoveToX(-750f, 0.5f, EaseType.easeInBack, LoopType.none);
        }
    }
}
