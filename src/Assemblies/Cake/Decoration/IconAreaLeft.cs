/*
 * Builds the left-hand decoration panel, which slides in and out horizontally and swaps its set of
 * decoration pieces in stages. Initialize creates sixteen DecoIcon pieces in a two-column grid and
 * slides the panel in after half a second. InitPlate slides the panel out, destroys those icons,
 * creates four DecoPlate pieces and slides it back in. InitSide does the same but replaces the
 * plates with four DecoSide pieces. Each stage destroys only the list filled by the stage before
 * it, so calling them out of order leaves earlier pieces alive.
 */
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration 
{
    public class IconAreaLeft : Image, IAssemblySprite
    {
        /// <summary>
        /// Prepare adds this shared check to onPrepareDelegateList, and it always reports ready.
        /// </summary>
        private static OnPrepareDelegate onPrepare = delegate { return true; }; 

        List<DecoIcon> iconList = new List<DecoIcon>();
        List<DecoPlate> plateList = new List<DecoPlate>();
        List<DecoSide> sideList = new List<DecoSide>();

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
                .Init("InitializeLeft", false)
                .Wait(0.5f)
                .Add(() => {
                    Show();
                });

            // Index i sets the column from i % 2 (x -60 when even, 160 when odd) and the row from
            // i / 2, with each row 160 lower. For example, i = 5 gives x 160 and y 570 - 160*2 =
            // 250, and i = 15 gives y 570 - 1120 = -550.
            for (var i = 0; i < 16; i++) {
                var deco = Instantiate<DecoIcon>();
                deco.index = i + 1;
                deco.kind = "special";
                deco.position = new UnityEngine.Vector2(i % 2 != 0 ? 160 : -60, 570 - 160 * (i / 2));
                iconList.Add(deco);
            }

            // The icons are created at once, before the sequence runs, so the sequence only delays
            // the slide-in by 0.5 s.
            initSequence.Run();
        }
        
        public void Show()
        {
            MoveToX(-100, 0.5f, EaseType.easeOutBounce, LoopType.none);
        }
        
        public void Hide()
        {
            // Moves the panel to x -600, compared with -100 for Show.
            MoveToX(-600, 0.5f, EaseType.easeInBack, LoopType.none);
        }
        
        /// <summary>
        /// Only the side pieces are destroyed here, before the panel itself; icons and plates will
        /// already have been destroyed if InitPlate and InitSide ran.
        /// </summary>
        public void Remove()
        {
            for (var i = 0; i < sideList.Count; i++) {
                UnityEngine.Object.Destroy(sideList[i].gameObject);
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        public void InitPlate()
        {
            sequence
                .Init("InitPlate", false)
                .Add(() => {
                    Hide();
                })
                .Wait(0.5f)
                .Add(() => {
                    // This runs after the 0.5 s wait that follows Hide, so the pieces are swapped
                    // while the panel is moving off.
                    for (var i = 0; i < iconList.Count; i++) {
                        UnityEngine.Object.Destroy(iconList[i].gameObject);
                    }
                    for(var i = 0; i < 4; i++) {
                        var deco = Instantiate<DecoPlate>();
                        deco.index = i + 1;
                        // Four plates sit in one column at x 50, 300 apart: y = 450, 150, -150,
                        // -450.
                        deco.position = new UnityEngine.Vector2(50, 450 - 300 * i);
                        plateList.Add(deco);
                    }
                })
                .Wait(0.5f)
                .Add(() => {
                    Show();
                })
                .Run();
        }

        public void InitSide()
        {
            sequence
                .Init("InitSide", false)
                .Add(() => {
                    Hide();
                })
                .Wait(0.5f)
                .Add(() => {
                    for (var i = 0; i < plateList.Count; i++) {
                        UnityEngine.Object.Destroy(plateList[i].gameObject);
                    }
                    for(var i = 0; i < 4; i++) {
                        var deco = Instantiate<DecoSide>();
                        deco.index = i + 1;
                        deco.position = new UnityEngine.Vector2(50, 450 - 300 * i);
                        sideList.Add(deco);
                    }
                })
                .Wait(0.5f)
                .Add(() => {
                    Show();
                })
                .Run();
        }

    }
}
