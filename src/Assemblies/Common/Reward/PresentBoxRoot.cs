/*
 * Builds the opened-present scene that PresentBox creates in GetItem, and signals completion
 * through nextSequence, which PresentBox polls. For 0 or a count that is not a multiple of 100 it
 * shows a RewardNormalItem and sets nextSequence after the reward sound ends. For a multiple of
 * 100 it plays smoke, raises rpShowRewardSpecialMovie and sets nextSequence once that flag goes
 * false. In both cases the lid, rear and body pieces are created and fly apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using DAO.Prefs;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace Assemblies.Common.Reward
{
	public class PresentBoxRoot : Rect
	{
		public bool nextSequence
		{
			get
			{
				return _nextSequence;
			}
			
			set
			{
				if (_nextSequence != value)
				{
					_nextSequence = value;
				}
			}
		}
		
		private RewardNormalItem rewardNormalItem;
		private RewardSpecialItem rewardSpecialItem;
		private bool _nextSequence = false;
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			var backgroundFinBase = Instantiate<BackgroundFinBase>();
			
			var currentStampAmount = GameDataReward.GetStampNum();
			
			if (currentStampAmount == 0
			|| currentStampAmount % 100 != 0)
			{
				rewardNormalItem = Instantiate<RewardNormalItem>();
				rewardNormalItem.showType = RewardNormalItem.ShowType.Dynamic;
				// The item advances every five stamps: 37 gives 37 % 100 / 5 = 7, and 103 gives 0.
				rewardNormalItem.index = GameDataReward.GetStampNum() % 100 / 5;
				
				sequence.InitOrLoad("PlaySEOfNormalReward")
					.PlaySE("Common/Reward/SE_reward_normal")
					.Wait(0.5f)
					.WaitForFinishPlaySE()
					.Add(() =>
					{
						nextSequence = true;
					})
					.Run();
			}
			else
			{
				sequence.InitOrLoad("PlayMovieOfSpecialReward")
					.Wait(0.1f)
					.PlaySE("Common/Reward/SE_smoke")
					.Add(() =>
					{
						var particleSmog = Instantiate<ParticleSmog>();
					})
					.Wait(3f)
					.Add(() =>
					{
						Container.instance.rpShowRewardSpecialMovie.Value = true;
					})
					.Wait(5f)
					.Add(() =>
					{
						// Subscribes 5 s after raising the flag; true values are ignored, and the
						// first false value releases the waiting PresentBox.
						Container.instance.rpShowRewardSpecialMovie.Subscribe(show =>
						{
							if (show)
							{
								return;
							}
							
							nextSequence = true;
						});
					})
					.Run();
			}
			
			var presentBoxLid = Instantiate<PresentBoxLid>();
			var presentBoxBehind = Instantiate<PresentBoxBehind>();
			var backgroudBody = Instantiate<PresentBoxBody>();
		}
		
		public void Hide()
		{
			// Repeats the condition from Perform, so rewardNormalItem is the one assigned there;
			// Hide needs Perform to have run on the normal path.
			var stampNum = GameDataReward.GetStampNum();
			
			if (stampNum == 0
			|| stampNum % 100 != 0)
			{
				rewardNormalItem.Exit();
			}
		}
	}
}
