/*
 * Builds the list of main movie categories once per-category movie counts arrive. Prepare starts
 * loading the counts. Perform waits for the load event, copies the five counts into movieAmounts
 * in PARENT_CATEGORY_TYPE_LIST order, and creates a new-arrival entry plus one MainCategory per
 * type with its index and count. Activate may be called before that finishes, because it waits on
 * loadedMovieAmounts before enabling the entries.
 */
namespace Assemblies.Main.SearchMovie
{
	using System.Collections.Generic;
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Utilities;
	using Models.Movie;
	using UniRx;
	
	public class MainCategories : ZennoVik.Assemblies.Core.Rect
	{
		private MainCategoryNewArrival newArrival;
		private MainCategory[] _categories;
		private Models.Movie.Count model;
		private int[] movieAmounts;
		private bool loadedMovieAmounts;
		/// <summary>
		/// This order fixes each category's index, its on-screen row and the slot its count is read
		/// from in GetMovieAmounts.
		/// </summary>
		public static readonly List<Models.Movie.ParentCategoryType> PARENT_CATEGORY_TYPE_LIST = new List<Models.Movie.ParentCategoryType>
		{
			Models.Movie.ParentCategoryType.Training,
			Models.Movie.ParentCategoryType.Study,
			Models.Movie.ParentCategoryType.Story,
			Models.Movie.ParentCategoryType.Other,
			Models.Movie.ParentCategoryType.Duration
		};
		public MainCategory[] categories
		{
			get
			{
				return this._categories;
			}
			set
			{
				if (this._categories != value)
				{
					this._categories = value;
				}
			}
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				this.model = new Models.Movie.Count();
				this.model.LoadMovieCountAll();
				// Five slots, matching the five parent types and MainCategory.AMOUNT.
				this.movieAmounts = new int[5];
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			this.model.OnCompleteLoadMovieCountAsObservable().Subscribe(delegate(Unit _)
			{
				this.GetMovieAmounts();
				this.newArrival = this.Instantiate<MainCategoryNewArrival>(null, null);
				this.categories = new MainCategory[MainCategory.AMOUNT];
				int num = 0;
				using (List<Models.Movie.ParentCategoryType>.Enumerator enumerator = MainCategories.PARENT_CATEGORY_TYPE_LIST.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Models.Movie.ParentCategoryType current = enumerator.Current;
						// MainCategory's prepare check fails while index or movieAmounts is -1, so
						// both are assigned here.
						this.categories[num] = this.Instantiate<MainCategory>(null, null);
						this.categories[num].parentCategoryType = current;
						this.categories[num].index = num;
						this.categories[num].movieAmounts = this.movieAmounts[num];
						num++;
					}
				}
				// Set last, so Activate cannot pass its wait before newArrival and every category
				// exist.
				this.loadedMovieAmounts = true;
			}
			);
		}
		private void GetMovieAmounts()
		{
			// Slot order must match PARENT_CATEGORY_TYPE_LIST; for example, slot 2 is Story, the
			// third type in that list.
			this.movieAmounts[0] = this.model.countMap[Models.Movie.ParentCategoryType.Training];
			this.movieAmounts[1] = this.model.countMap[Models.Movie.ParentCategoryType.Study];
			this.movieAmounts[2] = this.model.countMap[Models.Movie.ParentCategoryType.Story];
			this.movieAmounts[3] = this.model.countMap[Models.Movie.ParentCategoryType.Other];
			this.movieAmounts[4] = this.model.countMap[Models.Movie.ParentCategoryType.Duration];
		}
		public void Activate()
		{
			this.sequence.InitOrLoad("ActivateMainCategories", false, -1).WaitForResult(() => this.loadedMovieAmounts).Add(delegate()
			{
				this.newArrival.ActivateEventReceivable();
				int num = 0;
				while (num < this.categories.Length)
				{
					this.categories[num].Activate();
					num++;
				}
			}
			).Run();
		}
	}
}
