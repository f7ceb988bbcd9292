/*
 * One selectable row in the main category list. It positions itself from its index, builds its
 * background, pointer, name and badge children, and toggles their selected look on tap. Selection
 * is coordinated through the search Container's currentMainCategoryIndex, so selecting one row
 * deselects any other selected row.
 */
namespace Assemblies.Main.SearchMovie
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Utilities;
	using Models.Movie;
	using UniRx;
	
	public class MainCategory : ZennoVik.Assemblies.Core.Rect
	{
		public static readonly int AMOUNT = 5;
		private Models.Movie.ParentCategoryType _parentCategoryType;
		private int _index = -1;
		private int _movieAmounts = -1;
		private MainCategoryBackground background;
		private MainCategoryNextPointer nextPointer;
		private MainCategoryName categoryName;
		private bool selecting;
		public int index
		{
			get
			{
				return this._index;
			}
			set
			{
				if (this._index != value)
				{
					this._index = value;
				}
			}
		}
		public int movieAmounts
		{
			get
			{
				return this._movieAmounts;
			}
			set
			{
				if (this._movieAmounts != value)
				{
					this._movieAmounts = value;
				}
			}
		}
		public Models.Movie.ParentCategoryType parentCategoryType
		{
			get
			{
				return this._parentCategoryType;
			}
			set
			{
				if (this._parentCategoryType != value)
				{
					this._parentCategoryType = value;
				}
			}
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				if (this.index == -1 || this.movieAmounts == -1)
				{
					return false;
				}
				// Rows step 164 units down from y 410: index 0 sits at y 246 and index 4 at y
				// -410.
				this.position = new UnityEngine.Vector2(0f, (float)(410 - 164 * (this.index + 1)));
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			this.background = this.Instantiate<MainCategoryBackground>(null, null);
			this.nextPointer = this.Instantiate<MainCategoryNextPointer>(null, null);
			this.categoryName = this.Instantiate<MainCategoryName>(null, null);
			this.categoryName.category = this;
			MainCategoryBadge badge = this.Instantiate<MainCategoryBadge>(null, null);
			badge.category = this;
			// When another index is published while this row is selected, the row toggles itself
			// off; its own index, or any value while unselected, is ignored. For example, with row
			// 1 selected and row 3 tapped, row 3 publishes 3 and row 1 sees 3 and deselects.
			Container.instance.currentMainCategoryIndex.Subscribe(delegate(int mainCategoryIndex)
			{
				if (mainCategoryIndex == this.index)
				{
					return;
				}
				if (!this.selecting)
				{
					return;
				}
				this.Toggle();
			}
			);
			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}
		public void Activate()
		{
			// Called by MainCategories.Activate once its counts have loaded.
			this.eventReceivable = true;
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			this.sequence.InitOrLoad("PointerDownMainCategory", false, -1).PlaySE("Common/SE_Select_01", null, false).Add(delegate()
			{
				this.Toggle();
				// Published after toggling: the index when the row is now selected, -1 when this
				// tap deselected it.
				Container.instance.currentMainCategoryIndex.Value = (this.selecting ? this.index : -1);
			}
			).Run();
		}
		private void Toggle()
		{
			this.selecting = !this.selecting;
			// The children are created in Perform, so Toggle relies on Perform having run first.
			this.background.Toggle(this.selecting);
			this.nextPointer.Toggle(this.selecting);
			this.categoryName.Toggle(this.selecting);
		}
	}
}
