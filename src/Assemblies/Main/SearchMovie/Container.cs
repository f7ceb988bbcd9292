/*
 * Movie search screen that loads two movie lists, builds the background, category window and back
 * button, and routes back navigation. Back, from Escape or the button, hides the result window if
 * one has been created; otherwise it toggles back to the setting screen. The category window is
 * activated when the main list reports its load complete. Result windows are created on demand for
 * a category or for new arrivals.
 */
namespace Assemblies.Main.SearchMovie
{
	using System;
	using UnityEngine;
	using Assemblies.Common.Transition;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using Models.Movie;
	using UniRx;
	
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		/// <summary>
		/// Selected main category index shared by the MainCategory items; -1 means none is
		/// selected.
		/// </summary>
		public ReactiveProperty<int> currentMainCategoryIndex = new ReactiveProperty<int>(-1);
		private WindowCategory windowCategory;
		private WindowResult windowResult;
		private static Container _instance;
		private Models.Movie.List _modelList;
		private Models.Movie.List _modelListOfFreeMovie;
		public static Container instance
		{
			get
			{
				return Container._instance;
			}
		}
		public Models.Movie.List modelList
		{
			get
			{
				return this._modelList;
			}
			set
			{
				if (this._modelList != value)
				{
					this._modelList = value;
				}
			}
		}
		public Models.Movie.List modelListOfNormalMovie
		{
			get
			{
				return this._modelListOfFreeMovie;
			}
			set
			{
				if (this._modelListOfFreeMovie != value)
				{
					this._modelListOfFreeMovie = value;
				}
			}
		}
		public override void Awake()
		{
			Container._instance = this;
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				// Fresh lists are created on each prepare, before Perform starts loading them.
				this.modelList = new Models.Movie.List();
				this.modelListOfNormalMovie = new Models.Movie.List();
				return true;
			}
			);
			this.didPerformDelegateList.Add(this.OnPerform);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			// Both loads start with an empty id array; the first uses Parent ordering and the
			// second Free ordering.
			this.modelList.LoadMovieList(Models.Movie.List.Type.Normal, Models.Movie.List.OrderType.Parent, new int[0]);
			this.modelListOfNormalMovie.LoadMovieList(Models.Movie.List.Type.Normal, Models.Movie.List.OrderType.Free, new int[0]);
			this.Instantiate<Background>(null, null);
			this.windowCategory = this.Instantiate<WindowCategory>(null, null);
			this.Instantiate<ButtonBack>(null, null);
			ZennoVik.Assemblies.Core.Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, this.OnBackKeyDown);
		}
		private void OnPerform()
		{
			// The category window stays inactive until the main list signals that its load is
			// done.
			this.modelList.OnCompleteLoadMovieListAsObservable().Subscribe(delegate(Unit _)
			{
				this.windowCategory.Activate();
			}
			);
		}
		private bool OnBackKeyDown()
		{
			this.OnSingleTapBackButton();
			return true;
		}
		public void OnSingleTapBackButton()
		{
			// A created result window takes priority over leaving the screen.
			if (this.windowResult != null)
			{
				this.windowResult.Hide();
			}
			else
			{
				Assemblies.Main.Root.instance.ToggleContainer<Assemblies.Main.Setting.Container, Container>(null, true, true);
			}
		}
		public void ShowNewArrivalWindow()
		{
			this.windowResult = this.Instantiate<WindowResult>(delegate(WindowResult x)
			{
				x.categoryType = Models.Movie.CategoryType.NewArrival;
			}
			, null);
		}
		public void ShowResultWindow(Models.Movie.CategoryType categoryType)
		{
			this.windowResult = this.Instantiate<WindowResult>(delegate(WindowResult x)
			{
				x.categoryType = categoryType;
			}
			, null);
		}
	}
}
