/*
 * Animation for one offered item: Prepare waits until index is set and the ResourceLoader reports
 * its prefab ready, then loads it, and Show and Hide scale it in and out over 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Common.MigrationDialog
{
	public class ItemAnime : Anime
	{
		/// <summary>
		/// -1 means unassigned, and Prepare does not finish until a real index is set.
		/// </summary>
		private int _index = -1;
		private static readonly Dictionary<int, string> PREFAB_NAMES = new Dictionary<int, string>{
			{1, "MigrationDialog/pompomprin_bnr"},
			{2, "MigrationDialog/mymelo_bnr"},
			{3, "MigrationDialog/kikirara_bnr"},
			{4, "MigrationDialog/kitty_dress_bnr"},
		};

		public int index {
			set {
				if (_index != value) {
					_index = value;
				}
			}
			get { 
				return _index;
			}
		}

		public override void Prepare(){
			base.Prepare();
			onPrepareDelegateList.Add (() => {
				if (index == -1) {
					return false;
				}
				// An index other than 1 to 4 throws KeyNotFoundException here.
				prefabName = PREFAB_NAMES [index];
				return ResourceLoader.instance.IsReadyAnime (prefabName);
			});
			onPrepareDelegateList.Add (() => {
				LoadAnime ();
				return true;
			});
		}

		public override IEnumerator Perform(){
			yield return base.StartCoroutine(base.Perform ());
		}

		public void Show(){
			// Index 1 grows to 2x scale, and every other index grows to 1.9x.
			if (index != 1) {
				ScaleTo (Vector3.one * 1.9f, 0.5f, EaseType.easeOutBack);
			} else {
				ScaleTo (Vector3.one * 2f, 0.5f, EaseType.easeOutBack);
			}
		}

		public void Hide(){
			ScaleTo (Vector3.zero, 0.5f, EaseType.easeInBack);
		}
	}
}
