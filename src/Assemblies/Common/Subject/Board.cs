using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Subject
{
	public class Board : Image, IAssemblySprite
	{
		public int index = -1;

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				if(index == -1)
				{
					return false;
				}

				spriteSheetName = Models.Common.Subject.instance.spriteSheetName;
				imageName = "board_{0:D2}".Sprintf(index);
				// Boards are 625 apart with index 1 centered, so index 2 sits at 625.
				position = new Vector2(-625f + (625f * (index - 1)), position.y);
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}

		/// <summary>
		/// Bounces the board to full size and spawns its item. It assumes the board starts smaller
		/// than one.
		/// </summary>
		public void ShowItem()
		{
			// 보드를 원래 크기로 튀어오르듯 표시합니다.
			ScaleTo(Vector3.one, 0.5f, Tweens.EaseType.easeOutBounce, Tweens.LoopType.none);

			// 보드에 올릴 아이템을 생성합니다.
			Item item = Instantiate<Item>();
			item.boardIndex = index;
		}
	}
}
