/*
 * Top-level praise display. It creates the rotating fin and then the main background, plays the OK
 * sound, and then flies itself off and destroys itself. The sound plays after 1 s. The badge then
 * waits 0.5 s and until the sound has finished, moves up 3000 units over 1.5 s with an
 * ease-in-back, and finally destroys its game object.
 */
namespace Assemblies.Common.Praise
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using UnityEngine;

	public class PraiseBadge : ZennoVik.Assemblies.Core.Rect
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			this.Instantiate<CorrectBackgroundFin>();
			this.Instantiate<CorrectBackground>();

    		this.sequence.InitOrLoad("Init")
				.Wait(1f)
				.PlaySE("Common/SE_OK", null, false)
				.Wait(0.5f)
				.WaitForFinishPlaySE()
				.MoveByYWithWait(
					this,
					3000f,
					1.5f,
					ZennoVik.Tweens.EaseType.easeInBack,
					ZennoVik.Tweens.LoopType.none
				)
				.Add(() => {
					Destroy(this.gameObject);
				})
				.Run();
		}
		#endregion
	}
}
