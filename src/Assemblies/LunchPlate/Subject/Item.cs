/*
 * Sprite for the dish ordered on one board. Its prepare delegate takes the first stored subject
 * entry for boardIndex-1 and picks a scale from that name. Perform plays the board-show sound
 * effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.LunchPlate.Subject
{
	public class Item : Image, IAssemblySprite
	{
		/// <summary>
		/// The prepare delegate reads this as boardIndex-1, so board 1 reads slot 0.
		/// </summary>
		public int boardIndex = -1;

		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				this.imageName = DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude(this.boardIndex-1)[0];
				// Names with main, large or medium all get 1.25; only names matching none of them
				// get the larger 1.85.
				if (this.imageName.Contains("main"))
				{
					scale = new Vector2(1.25f, 1.25f);
				}
				else if (this.imageName.Contains("large"))
				{
					scale = new Vector2(1.25f, 1.25f);
				}
				else if (this.imageName.Contains("medium"))
				{
					scale = new Vector2(1.25f, 1.25f);
				}
				else
				{
					scale = new Vector2(1.85f, 1.85f);	
				}
				return true;
			});
		}

		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/Subject/SE_ShowBoard", true, 0f, -1f);
		}

	}
}
