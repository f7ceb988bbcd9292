/*
 * Animates the answer title: it bounces down to y 200 over 1.5 seconds, holds for 1 second, then
 * pulls back and leaves upward to y 3000.
 */
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Cookie 
	{
		namespace Decoration
		{
			public class AnswerTitle : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Fields
				#endregion

				#region Methods
				public AnswerTitle()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					// MoveToYWithWait holds the sequence until each move ends, so the 1 second
					// hold starts only after the bounce settles.
					sequence.InitOrLoad("Init")
						.MoveToYWithWait(this, 200f, 1.5f, EaseType.easeOutBounce, LoopType.none)
						.Wait(1f)
						.MoveToYWithWait(this, 3000f, 1.5f, EaseType.easeInBack, LoopType.none)
						.Run();
				}
				#endregion
			}
		}
	}
}
