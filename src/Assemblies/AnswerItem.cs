/*
 * Shows the item chosen for one answer board, taking its image name from the model's selected list
 * at the board's index.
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
			public class AnswerItem : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Fields
				public int boardIndex = -1;
				#endregion

				#region Methods
				public AnswerItem()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						if(boardIndex == -1)
							return false;

						// Here boardIndex indexes subjectSelectedList directly, so it counts from
						// 0.
						imageName = Models.Cookie.Decoration.instance.subjectSelectedList[boardIndex];

						switch(boardIndex)
						{
						case 0:
							{
								// Only the first board's item is shrunk, to a quarter of its size.
								scale *= 0.25f;
								break;
							}
						}

						// This nudge also applies to the board-0 item after its quarter scaling.
						if(imageName.Contains("garden"))
						{
							position += Vector3.up * 15f;
						}

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());
				}
				#endregion
			}
		}
	}
}
