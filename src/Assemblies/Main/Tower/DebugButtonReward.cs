/*
 * Debug button that opens the common reward screen. Tapping it first stops it receiving events,
 * then re-initializes the reward model when the stored stamp count is 500 or less, and toggles to
 * the Reward container.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Main.Tower
{
	public class DebugButtonReward :
		ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(
				() => {

					return true;
				}
			);

		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Instantiate<DebugButtonRewardLabel>();

			this.OnSingleTapAsObservable().Subscribe(SingleTap);
		}

		void SingleTap(UnityEngine.EventSystems.PointerEventData eventData)
		{
			// 連打で何度も開かないようにする
			eventReceivable = false;

			// At 500 stamps the model is re-initialized; at 501 it is left as is.
			if(DAO.Prefs.GameDataReward.GetStampNum() <= 500)
				Models.Common.Reward.instance.Initialize(true);

			Root.instance.ToggleContainer<Common.Reward.Container, Container>(null, true, true);
		}
	}
}
