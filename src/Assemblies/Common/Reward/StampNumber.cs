/*
 * Draws the number label for one stamp slot and creates a Stamp for every slot up to one past the
 * saved count. The label's own number comes from its page, item and slot indices. A two-digit
 * number spawns a second StampNumber for its tens digit. Hide and Show change the alpha of the
 * label, its tens digit and the shared Container.instance.stamp together.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;

namespace Assemblies.Common.Reward
{
	public class StampNumber : Image, IAssemblySprite
	{
		public PresentBox parent;
		public int pageIndex = -1;
		public int itemIndex = -1;
		public int index = -1;
		public bool isSecondDigit = false;
		private int ownNumber = 0;
		private StampNumber secondDigit;

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				if(parent == null || pageIndex == -1 || itemIndex == -1 || index == -1)
				{
					return false;
				}

				// Each item holds 5 slots and each page holds 25. Example: page 1, item 2, slot 3
				// gives 3 + 10 + 25 = 38.
				ownNumber = index + (itemIndex * 5) + (pageIndex * 5 * 5);

				// Multiples of 100 use a single "100" sprite and never get a tens digit. Otherwise
				// 38 shows "8" here and "3" on its tens-digit object.
				if((ownNumber % 100) == 0)
				{
					imageName = "100";
				}
				else if(isSecondDigit)
				{
					imageName = "{0}".Sprintf((ownNumber % 100 / 10) % 10);
				}
				else
				{
					imageName = "{0}".Sprintf((ownNumber % 100) % 10);
				}

				// Slots step 94 to the right and alternate between two rows. Slot 1 sits at (-189,
				// -47) and slot 2 at (-95, -213).
				position = new Vector2(-189f + (94f * (index - 1)), -47f - (166f * ((index - 1) % 2)));

				// The tint cycles through four colors by page.
				switch(pageIndex % 4)
				{
					case 0:
						color = new Color32(0xFF, 0x5F, 0xA0, 0xFF);
						break;

					case 1:
						color = new Color32(0xB6, 0x83, 0xCC, 0xFF);
						break;

					case 2:
						color = new Color32(0x81, 0x29, 0x2D, 0xFF);
						break;

					case 3:
						color = new Color32(0xE5, 0x76, 0x93, 0xFF);
						break;
				}

				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 두 자리 이상일 때만 두 자리째를 생성합니다.
			if(isSecondDigit == false && ownNumber >= 10 && ownNumber % 100 != 0)
			{
				// 첫 자리를 오른쪽으로 움직입니다.
				position = position + new Vector3(25f, 0f, 0f);

				// 둘째 자리를 생성합니다.
				StampNumber number = Instantiate<StampNumber>();
				// The tens-digit object goes straight to the isSecondDigit branch in its own
				// Perform, so it never creates a further digit or a stamp.
				number.parent = parent;
				number.isSecondDigit = true;
				number.pageIndex = pageIndex;
				number.itemIndex = itemIndex;
				number.index = index;
				secondDigit = number;

				// Example: with 37 stamps saved, numbers up to 38 get a Stamp. Each creation
				// overwrites Container.instance.stamp, so only the last one created stays
				// referenced there.
				if(ownNumber <= (DAO.Prefs.GameDataReward.GetStampNum() + 1))
				{
					// 스탬프 번호가 지금까지 얻은 스탬프 개수보다 1 큰 수 이하인 경우는 스탬프를 찍습니다.
					Container.instance.stamp = Instantiate<Stamp>();
					Container.instance.stamp.parentBox = parent;
					Container.instance.stamp.position = Container.instance.stamp.position + new Vector3(-25f, 0f, 0f);
					Container.instance.stamp.index = ownNumber;
				}
			}
			else if(isSecondDigit)
			{
				// The tens digit sits 50 units left, while the ones digit was moved 25 right.
				position = new Vector2(-50f, 0f);
			}
			else if(ownNumber <= (DAO.Prefs.GameDataReward.GetStampNum() + 1))
			{
				// 스탬프 번호가 지금까지 얻은 스탬프 개수보다 1 큰 수 이하인 경우는 스탬프를 찍습니다.
				Container.instance.stamp = Instantiate<Stamp>();
				Container.instance.stamp.parentBox = parent;
				Container.instance.stamp.index = ownNumber;
			}
		}

		public void Hide()
		{
			alpha = 0f;

			if(secondDigit != null)
			{
				secondDigit.alpha = 0f;
			}

			// 스탬프는 아직 찍기 전이므로 숨깁니다.
			if(Container.instance.stamp != null)
			{
				// Affects whichever stamp Container.instance.stamp holds last, not necessarily
				// this label's.
				Container.instance.stamp.alpha = 0f;
			}
		}

		public void Show(float alpha = 1f)
		{
			this.alpha = alpha;

			if(secondDigit != null)
			{
				secondDigit.alpha = alpha;
			}

			// 스탬프를 다시 표시합니다.
			if(Container.instance.stamp != null)
			{
				Container.instance.stamp.alpha = alpha;
			}
		}
	}
}
