/*
 * Right-hand icon panel that creates eight DecoIcon pieces of kind "normal" in a two-column grid
 * and slides in from the right half a second after Initialize. Unlike the left panel, it keeps no
 * references to the pieces it creates.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration 
{
    public class IconAreaRight : Image, IAssemblySprite
    {
        private static OnPrepareDelegate onPrepare = delegate { return true; }; 

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(onPrepare);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void Initialize()
        {
            var initSequence = sequence
                .Init("InitializeRight", false)
                .Wait(0.5f)
                .Add(() => {
                    Show();
                });

            // The column comes from i % 2 (x -160 when even, 60 when odd) and the row from i / 2
            // with 170 spacing. For example, i = 7 gives x 60 and y 270 - 510 = -240.
            for (var i = 0; i < 8; i++) {
                var deco = Instantiate<DecoIcon>();
                deco.index = i + 1;
                deco.kind = "normal";
                deco.position = new UnityEngine.Vector2(i % 2 != 0 ? 60 : -160, 270 - 170 * (i / 2));
            }

            initSequence.Run();
        }
        
        public void Show()
        {
            // Slides in to x 100 with a bounce; Hide moves the panel out to x 800.
            MoveToX(100, 0.5f, EaseType.easeOutBounce, LoopType.none);
        }
        
        public void Hide()
        {
            MoveToX(800, 0.5f, EaseType.easeInBack, LoopType.none);
        }
    }
}
