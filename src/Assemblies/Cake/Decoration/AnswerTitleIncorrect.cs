/*
 * A sprite title that, once shown, swings down onto the screen, pauses and then drops away.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration
{
    public class AnswerTitleIncorrect : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();
            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return base.StartCoroutine(base.Perform());

            // Four swings alternate the Z angle between 15 and -15 (the last is -10) while y steps
            // from 900 down to 0. Counting the waiting moves and the pauses, the descent takes
            // 1.35 s, the title then holds for 0.75 s, dips 10 and falls to -2000 in 0.5 s, about
            // 2.85 s in all. The final -10 tilt stays.
            sequence.InitOrLoad("Init")
                .RotateToZ(this, 15, 0.25f, EaseType.easeInOutSine)
                .MoveToYWithWait(this, 900, 0.25f, EaseType.easeInOutSine)
                .Wait(0.2f)
                .RotateToZ(this, -15, 0.25f, EaseType.easeInOutSine)
                .MoveToYWithWait(this, 600, 0.25f, EaseType.easeInOutSine)
                .Wait(0.1f)
                .RotateToZ(this, 15, 0.25f, EaseType.easeInOutSine)
                .MoveToYWithWait(this, 300, 0.25f, EaseType.easeInOutSine)
				.Wait(0.05f)
                .RotateToZ(this,-10, 0.25f, EaseType.easeInOutSine)
                .MoveToYWithWait(this, 0, 0.25f, EaseType.easeInOutSine)
				.Wait(0.75f)
				.MoveToYWithWait(this, -10, 0.25f, EaseType.easeOutSine)
				.MoveToYWithWait(this,-2000, 0.5f, EaseType.linear)
                .Run();
        }
    }
}
