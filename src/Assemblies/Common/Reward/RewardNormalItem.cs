/*
 * Draws one normal reward item. Static items sit at a fixed board position, and the saved stamp
 * count decides whether each is shown, hidden or held 1500 units up so that Appear can drop it in.
 * Dynamic items are halved in scale and hop once through Enter after Perform. The preparation step
 * cannot finish until both showType and index are assigned.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	public class RewardNormalItem : Image, IAssemblySprite
	{
		public enum ShowType
		{
			None = -1, Static, Dynamic
		}

		/// <summary>
		/// Equals the 19 entries of POSITIONS, so a Static index must be 0 to 18 or the POSITIONS
		/// lookup throws.
		/// </summary>
		public static readonly int AMOUNT = 19;
		private static readonly Vector2[] POSITIONS = new Vector2[]
		{
			new Vector2(-816f, 320f),
			new Vector2(-572f, 308f),
			new Vector2(-312f, 280f),
			new Vector2(-56f, 304f),
			new Vector2(288f, 328f),
			new Vector2(684f, 320f),
			new Vector2(-816f, -56f),
			new Vector2(-528f, -84f),
			new Vector2(-235f, -123f),
			new Vector2(-72f, -160f),
			new Vector2(176f, -64f),
			new Vector2(488f, -20f),
			new Vector2(864f, -80f),
			new Vector2(-836f, -448f),
			new Vector2(-552f, -448f),
			new Vector2(-212f, -452f),
			new Vector2(108f, -464f),
			new Vector2(346f, -456f),
			new Vector2(584f, -508f),
		};

		/// <summary>
		/// Set during Static preparation and cleared by Appear; the root scans this flag after
		/// fading in to find the item to drop.
		/// </summary>
		private bool _shouldAppear = false;
		public bool shouldAppear
		{
			get { return _shouldAppear; }
			set
			{
				if(_shouldAppear != value)
				{
					_shouldAppear = value;
				}
			}
		}

		private ShowType _showType = ShowType.None;
		public ShowType showType
		{
			get { return _showType; }
			set
			{
				if(_showType != value)
				{
					_showType = value;
				}
			}
		}

		private int _index = -1;
		public int index
		{
			get { return _index; }
			set
			{
				if(_index != value)
				{
					_index = value;
				}
			}
		}

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				
				// 출력 종류가 정해지지 않았을 경우 false를 반환합니다.
				if(showType == ShowType.None || index == -1)
				{
					// Returning false keeps this step unfinished, with no sprite or position
					// chosen, while showType or index still holds its sentinel.
					return false;
				}

				switch(showType)
				{
					case ShowType.Static:
						// Static names count from 01, so index 0 loads reward_item_normal_01.
						imageName = "reward_item_normal_{0:D2}".Sprintf(index + 1);
						position = POSITIONS[index];
						scale = scale * 0.95f;
						int stampNumber = DAO.Prefs.GameDataReward.GetStampNum();

						// Example: 237 stamps gives (237 % 100) / 5 = 7, so item 7 starts raised,
						// items 0 to 6 stay visible and items 8 to 18 get alpha 0. From 500 stamps
						// on, no item is raised or hidden.
						if(500 <= stampNumber)
						{
							// 가능한 스탬프의 전부를 소유했을 때는 아무 일도 일어나지 않습니다.
						}
						else if(((stampNumber % 100) / 5) == index)
						{
							// 지금 새로 얻은 아이템이라면 초기 위치를 높은 곳으로 조정합니다.
							position = new Vector2(position.x, position.y + 1500f);

							// 스탬프를 새로 찍었을 경우에만 등장합니다.
							if(Models.Common.Reward.instance.isGetStamp)
							{
								shouldAppear = true;
							}
						}
						else if((((stampNumber % 100) / 5) < index))
						{
							// 얻지 않은 아이템이라면 숨깁니다.
							alpha = 0f;
						}
						break;

					case ShowType.Dynamic:
						// Dynamic uses index unchanged, so index 3 loads reward_item_normal_03.
						imageName = "reward_item_normal_{0:D2}".Sprintf(index);
						scale = scale * 0.5f;
						break;
				}

				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			switch(showType)
			{
				case ShowType.Static:
					break;

				case ShowType.Dynamic:
					// Enter shrinks to 0.75 while rising 300 over 0.5 s, then regrows to full
					// scale while falling 300 over 0.25 s, ending at its starting height.
					Enter();
					break;
			}
		}

		private void Enter()
		{
			sequence.InitOrLoad("EnterNormalRewardItem").ScaleTo(this, Vector3.one * 0.75f, 0.5f, Tweens.EaseType.easeOutQuad, Tweens.LoopType.none).MoveByYWithWait(this, 300f, 0.5f, Tweens.EaseType.easeOutQuad, Tweens.LoopType.none).ScaleTo(this, Vector3.one, 0.25f, Tweens.EaseType.easeInQuad, Tweens.LoopType.none).MoveByYWithWait(this, -300f, 0.25f, Tweens.EaseType.easeInQuad, Tweens.LoopType.none).Run();
		}

		public void Exit()
		{
			sequence.InitOrLoad("ExitNormalRewardItem").MoveByYWithWait(this, 1000f, 0.5f, Tweens.EaseType.easeInBack).Run();
		}

		public void Appear()
		{
			shouldAppear = false;
			// Falling 1500 cancels the offset added during preparation. The sound waits 0.5 s
			// after the drop starts.
			sequence.InitOrLoad("AppearSpecialRewardItem").MoveByY(this, -1500f, 1.5f, Tweens.EaseType.easeOutBounce).Wait(0.5f).PlaySE("Common/Reward/SE_put_reward_item").Wait(2f).Run();
		}
	}
}
