/*
 * Places one answer board by its index, plays the board sound and bounce-scales it in, then spawns
 * the matching AnswerItem with the same index. ShowJudge later checks that board's selected
 * subject against the container's hold-on-put list and spawns an AnswerJudge marked correct or
 * incorrect.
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
			public class AnswerBoard : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Fields
				/// <summary>
				/// -1 means unassigned; the creator sets the real index right after Instantiate,
				/// and the prepare check rejects -1.
				/// </summary>
				public int boardIndex = -1;
				#endregion

				#region Methods
				public AnswerBoard()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						if(boardIndex == -1)
							return false;

						// Boards stack downward 500 units apart: index 0 sits at y 800, index 1 at
						// 300, index 2 at -200.
						position =  new Vector2(position.x, 800-boardIndex*500);

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					ResourceLoader.instance.PlaySE("Common/Subject/SE_ShowBoard");

					// HACK: 解答は一律に良い感じにスケールして表示
					ScaleTo(Vector3.one / Container.instance.scale.x, 0.5f, EaseType.easeOutBounce, LoopType.none);

					AnswerItem item = Instantiate<AnswerItem>();
					item.boardIndex = boardIndex;
				}

				public void ShowJudge()
				{
					if(Container.instance.ContainsHoldOnPutList(Models.Cookie.Decoration.instance.subjectSelectedList[boardIndex]))
					{
						Instantiate<AnswerJudge>().state = AnswerJudge.State.Correct;
					}
					else
					{
						Instantiate<AnswerJudge>().state = AnswerJudge.State.Incorrect;
					}
				}
				#endregion
			}
		}
	}
}
