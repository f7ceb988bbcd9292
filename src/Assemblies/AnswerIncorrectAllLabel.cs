/*
 * Animates a label that falls in from above while rocking from side to side, settles in place,
 * then drops away downward.
 */
using UnityEngine;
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
			public class AnswerIncorrectAllLabel : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public AnswerIncorrectAllLabel()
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

					// Each pair of steps tilts the label to the opposite side and then moves it
					// down 300 units (900, 600, 300, 0), with pauses shrinking from 0.2 to 0.05
					// seconds so the rocking settles; after a 0.75 second hold it dips to -10 and
					// then slides to -2000 over half a second.
					sequence.InitOrLoad("Init")
						.RotateToZ          (this, -15f, 0.25f, EaseType.easeInOutSine, LoopType.none)
						.MoveToYWithWait    (this, 900f, 0.25f,  EaseType.easeInOutSine, LoopType.none)
						.Wait(0.2f)
						.RotateToZ          (this,  15f, 0.25f, EaseType.easeInOutSine, LoopType.none)
						.MoveToYWithWait    (this, 600f, 0.25f,  EaseType.easeInOutSine, LoopType.none)
						.Wait(0.1f)
						.RotateToZ          (this, -15f, 0.25f, EaseType.easeInOutSine, LoopType.none)
						.MoveToYWithWait    (this, 300f, 0.25f,  EaseType.easeInOutSine, LoopType.none)
						.Wait(0.05f)
						.RotateToZ          (this,  10f, 0.25f, EaseType.easeInOutSine, LoopType.none)
						.MoveToYWithWait    (this,   0f, 0.25f,  EaseType.easeInOutSine, LoopType.none)
						.Wait(0.75f)
						.MoveToYWithWait    (this, -10f, 0.25f,  EaseType.easeOutSine,  LoopType.none)
						.MoveToYWithWait    (this, -2000f, 0.5f,  EaseType.linear,  LoopType.none)
						.Run();
				}
				#endregion
			}
		}
	}
}
