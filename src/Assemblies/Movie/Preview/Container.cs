/*
 * Entry container for the movie preview screen. Each instance registers itself as the static
 * instance when it wakes, and it owns the movie list model. Perform ties Escape to the
 * back-to-home confirmation, builds the screen's elements, and then asks the model to load the
 * normal movie list.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;

using Assemblies.Movie.Common;

namespace Assemblies.Movie.Preview {
	public static class PreviewExtensions {
		/// <summary>
		/// Walks up from any element to the nearest Item component among its parents.
		/// </summary>
		public static Item GetItem(this ZennoVik.Assemblies.Core.Base self) {
			return self.gameObject.GetComponentInParent<Item>();
		}
	}

	public class Container : ZennoVik.Assemblies.Core.Container {
		private static Container _instance;
		private Models.Movie.List _modelList = new Models.Movie.List();

		public Models.Movie.List modelList {
			get { return _modelList; }
			set { if (_modelList != value) _modelList = value; }
		}

		public static Container instance {
			get { return _instance; }
		}

		public Container() {}

		public override void Awake() {
			// Whichever container woke last becomes the static instance.
			_instance = this;
		}

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape , Root.instance.ConfirmBackToHome);

			Instantiate<Background>();
			Instantiate<ButtonList>();
			Instantiate<ItemList>();
			Instantiate<Common.ButtonHome>();

			(modelList).LoadMovieList(Models.Movie.List.Type.Normal, DAO.Prefs.Purchasing.IsPurchased() ? Models.Movie.List.OrderType.New : Models.Movie.List.OrderType.NoFilter);
		}
	}
}
