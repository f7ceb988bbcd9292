/*
 * Hand hint for the rub phase. Show and Hide only set alpha to 1 or 0, and Perform adds a
 * Penetratable component with all flags. MotionSlashLoop places the hand at (300, 50) and loops a
 * 1 s move to (-300, -400) followed by a 1 s move back.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;

namespace Assemblies.Cake.RubCream 
{
    public class Finger : Image, IAssemblySprite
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

            Penetratable.AddComponentTo(this, ZennoVik.Behaviours.Penetratable.PenetrateFlags.ALL);
        }

        public void Show()
        {
            alpha = 1;
        }

        public void Hide()
        {
            alpha = 0;
        }

        public void MotionSlashLoop()
        {
            // Set directly before the sequence so the first pass starts from the same point as
            // every later pass.
            position = new UnityEngine.Vector3(300, 50, 0);
            sequence
            .InitOrLoad("MotionSlashLoop", true)
            .Add(() => position = new UnityEngine.Vector3(300, 50, 0))
            .MoveToWithWait(this, new UnityEngine.Vector3(-300, -400, 0), 1f, EaseType.easeInOutSine, LoopType.none)
            .MoveToWithWait(this, new UnityEngine.Vector3(300, 50, 0), 1f, EaseType.easeInOutSine, LoopType.none)
            .Run();
        }
    }
}
