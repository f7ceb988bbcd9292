/*
 * Count badge on a category row. It waits for its owning MainCategory, then creates a badge
 * background and an amount sprite that receives the same category.
 */
namespace Assemblies.Main.SearchMovie
{
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Utilities;
	
	public class MainCategoryBadge : ZennoVik.Assemblies.Core.Rect
	{
		private MainCategory _category;
		public MainCategory category
		{
			get
			{
				return this._category;
			}
			set
			{
				if (this._category != value)
				{
					this._category = value;
				}
			}
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				// Not ready until the owning row is assigned, which MainCategory does right after
				// instantiating it.
				if (this.category == null)
				{
					return false;
				}
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			this.Instantiate<MainCategoryBadgeBackground>(null, null);
			MainCategoryBadgeAmount amount = this.Instantiate<MainCategoryBadgeAmount>(null, null);
			amount.category = this.category;
		}
	}
}
