/*
 * Shows the subject item for one board, taking the sheet from the subject model and the image from
 * its item list, and plays the board sound when it appears.
 */
using UnityEngine;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Subject
		{
			public class Item : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Fields
				/// <summary>
				/// Board number counting from 1; -1 means unset and fails the prepare check. Board
				/// 1 reads item 0, board 3 reads item 2.
				/// </summary>
				public int boardIndex = -1;
				#endregion

				#region Methods
				public Item()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						if(boardIndex == -1)
							return false;

						spriteSheetName = Models.Common.Subject.instance.spriteSheetName;
						imageName       = Models.Common.Subject.instance.GetSubjectItemName(boardIndex-1);

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					ResourceLoader.instance.PlaySE("Common/Subject/SE_ShowBoard");
				}
				#endregion
			}
		}
	}
}
