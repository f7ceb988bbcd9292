/*
 * Scrollable content of the result list. It picks the movies to show from the enclosing
 * WindowResult's category type, sizes itself to fit, and creates one Result row per movie. Finally
 * it registers itself as the content of the enclosing ScrollRect and scrolls to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class ResultsList : ZennoVik.Assemblies.Core.Rect {
		private List<Models.Movie.Information> _modelInformationList;

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				var categoryType = GetComponentInParent<WindowResult>().categoryType;

				if (categoryType == Models.Movie.CategoryType.NewArrival) {
					// New arrivals show the first four normal movies, or all of them if fewer
					// are loaded.
					_modelInformationList = Container.instance.modelListOfNormalMovie.informationList.GetRange(0, Mathf.Min(4, Container.instance.modelListOfNormalMovie.informationList.Count));
				} else {
					// Every other category type takes the movies that the model list's Filter
					// returns for that type.
					_modelInformationList = Container.instance.modelList.Filter(GetComponentInParent<WindowResult>().categoryType);
				}
					
				// Height is 128 per row, matching Result's row spacing, so 4 movies give a height
				// of 512.
				size = new Vector2(size.x, 128f * _modelInformationList.Count);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			int index = 0;

			foreach (var modelInformation in _modelInformationList) {
				// Each row gets a Preview built from the movie information before it prepares,
				// which Result requires.
				Instantiate<Result>((Result x) => {
						x.model = new Models.Movie.Preview {
							ID = modelInformation.ID,
							title = modelInformation.title,
							duration = modelInformation.duration,
							size = modelInformation.size
						};

						// The counter advances in the setup callback, so rows are numbered in list
						// order; with 4 movies they get indices 0 to 3.
						x.index = index++;
					}
				);
			}

			gameObject.GetComponentInParent<ScrollRect>().content = rect;
			// A vertical normalized position of 1 is the top of a ScrollRect, so the list opens at
			// its first row.
			gameObject.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
		}
	}
}
