/*
 * Draws one of the five special reward items. The saved stamp count divided by 100 decides which
 * item is shown, hidden, or lifted 1500 units up and flagged so that Appear can bounce it into
 * place. Dynamic items start invisible until Show is called.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	public class RewardSpecialItem : Image, IAssemblySprite
	{
		public enum ShowType
		{
			None = -1, Static, Dynamic
		}

		/// <summary>
		/// Equals the five entries of POSITIONS; Static indices must be 0 to 4.
		/// </summary>
		public static readonly int AMOUNT = 5;
		private static readonly Vector2[] POSITIONS = new Vector2[]
		{
			new Vector2(-824f, -60f),
			new Vector2(-432f, -48f),
			new Vector2(-64f, -64f),
			new Vector2(332f, -24f),
			new Vector2(776f, 16f),
		};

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
					return false;
				}

				switch(showType)
				{
					case ShowType.Static:
						imageName = "reward_item_special_{0:D2}".Sprintf(index + 1);
						position = POSITIONS[index];
						int stampNumber = DAO.Prefs.GameDataReward.GetStampNum();
						// Example: 237 stamps gives 237 / 100 = 2, so item 2 starts raised, items
						// 0 and 1 stay visible and items 3 and 4 are hidden. At 500 or more the
						// quotient exceeds every index, so all items stay visible.
						if((stampNumber / 100) == index)
						{
							// 지금 새로 얻은 아이템이라면 초기 위치를 높은 곳으로 조정합니다.
							position = new Vector2(position.x, position.y + 1500f);

							// 스탬프를 새로 찍었을 경우에만 등장합니다.
							if(Models.Common.Reward.instance.isGetStamp)
							{
								shouldAppear = true;
							}
						}
						else if((stampNumber / 100) < index)
						{
							// 얻지 않은 아이템이라면 숨깁니다.
							alpha = 0f;
						}
						break;

					case ShowType.Dynamic:
						imageName = "reward_item_special_{0:D2}".Sprintf(index);
						// Stays invisible until Show sets alpha back to 1.
						alpha = 0f;
						break;
				}

				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}

		public void Show()
		{
			alpha = 1f;
		}

		public void Exit()
		{
			sequence.InitOrLoad("ExitSpecialRewardItem").MoveByYWithWait(this, 1000f, 0.5f, Tweens.EaseType.easeInBack).Run();
		}

		public void Appear()
		{
			shouldAppear = false;
			// Falls 1500 to cancel the raised start position.
			sequence.InitOrLoad("AppearSpecialRewardItem").MoveByY(this, -1500f, 1.5f, Tweens.EaseType.easeOutBounce).Wait(0.5f).PlaySE("Common/Reward/SE_put_reward_item").Wait(1.5f).Run();
		}
	}
}
