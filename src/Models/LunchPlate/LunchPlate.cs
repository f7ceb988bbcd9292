/*
 * Holds a lunch-plate session's character, an integer correct value and its subject selection in
 * one shared object. Initialize takes one of two routes, as the other pretend-play models do. One
 * uses the cached new-arrival entries with no exclusions; the other uses the full default name
 * sets plus three stored exclusion lists. Common.Subject then makes the selection, and only the
 * default route writes it back to the stored exclusions.
 */
using System;
using System.Collections.Generic;
using ZennoVik;

using Models.LunchPlate.Enumerates;

namespace Models.LunchPlate {
	public class LunchPlate {
		private static LunchPlate _instance;
		private Charactor _LunchPlateCharactor;
		private List<string> _subjectSelectedList;
		private int _Correct;

		private LunchPlate() {
		}

		public static LunchPlate instance {
			get {
				if(_instance == null)
					_instance = new LunchPlate();
				return _instance;
			}
		}

		public Charactor charactor {
			get { return _LunchPlateCharactor; }
			set { _LunchPlateCharactor = value; }
		}

		public List<string> subjectSelectedList {
			get { return _subjectSelectedList; }
		}

		public int correct {
			get { return _Correct; }
			set { _Correct = value; }
		}


		public void Initialize() {
			List<string> mainList = null;
			List<string> largeList = null;
			List<string> subList = null;
			var subjectExcludedList = new List<string> ();
			var subjectExcludedListIncludingWheel = new List<string> ();
			var subjectExcludedListIncludingWheelAndRandomGame = new List<string> ();

			// This flag picks the branch and also decides whether PutSubjectExclude runs at the
			// end.
			var shouldShowNewArrivalScreen = DAO.Prefs.GameDataPretendLunchPlate.GetShouldShowNewArrivalScreen ();
			if (shouldShowNewArrivalScreen) {
				var informationList = Common.NewArrival.instance.GetInformationListFromCache (Common.NewArrival.ContentType.LunchPlate);
				mainList = SampleMainListForNewArrival (informationList);
				largeList = SampleLargeListForNewArrival (informationList);
				subList = SampleSubListForNewArrival (informationList);
			} else {
				mainList = SampleMainListForDefault ();
				largeList = SampleLargeListForDefault ();
				subList = SampleSubListForDefault ();
				subjectExcludedList = DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (0);
				subjectExcludedListIncludingWheel = DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (1);
				subjectExcludedListIncludingWheelAndRandomGame = DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (2);
			}

			_subjectSelectedList = Common.Subject.instance.Initialize<Assemblies.LunchPlate.Arrange.Container> (
				"LunchPlate/Subject/Parts01",
				"LunchPlate/Subject/Voice_Guide01_LunchPlate",
				new Common.Subject.SubjectItems (
					mainList,
					largeList,
					subList,
					subjectExcludedList,
					subjectExcludedListIncludingWheel,
					subjectExcludedListIncludingWheelAndRandomGame
				)
			);
			if (!shouldShowNewArrivalScreen) {
				DAO.Prefs.GameDataPretendLunchPlate.PutSubjectExclude (_subjectSelectedList);
			}
		}

		private List<string> SampleMainListForDefault () {
			var mainList = new List<string> ();
			for (var i = 0; i < 10; ++i) {
				// Produces main_icon_01 to main_icon_10.
				mainList.Add (StringExtension.Sprintf ("main_icon_{0:D2}", i + 1));
			}
			return mainList;
		}

		private List<string> SampleLargeListForDefault () {
			var largeList = new List<string> ();
			for (var i = 0; i < 4; ++i) {
				// Produces large_icon_01 to large_icon_04.
				largeList.Add (StringExtension.Sprintf ("large_icon_{0:D2}", i + 1));
			}
			return largeList;
		}

		/// <summary>
		/// Six medium names come before nine small ones, all 15 in one list.
		/// </summary>
		private List<string> SampleSubListForDefault () {
			var subList = new List<string> ();
			for (var i = 0; i < 6; ++i) {
				subList.Add (StringExtension.Sprintf ("medium_icon_{0:D2}", i + 1));
			}
			for (var i = 0; i < 9; ++i) {
				subList.Add (StringExtension.Sprintf ("small_icon_{0:D2}", i + 1));
			}
			return subList;
		}

		/// <summary>
		/// Checks only the first six cached entries and keeps matches unchanged, because the
		/// default names already contain the icon part. With no match, all ten defaults are used.
		/// </summary>
		private List<string> SampleMainListForNewArrival (List<Common.NewArrival.Information> informationList) {
			var _mainList = new List<string> ();
			for (var i = 0; i < 6; ++i) {
				if (informationList [i].imageName.Contains ("main")) {
					_mainList.Add (informationList [i].imageName);
				}
			}
			if (_mainList.Count == 0) _mainList = SampleMainListForDefault ();
			return _mainList;
		}

		private List<string> SampleLargeListForNewArrival (List<Common.NewArrival.Information> informationList) {
			var _largeList = new List<string> ();
			for (var i = 0; i < 6; ++i) {
				if (informationList [i].imageName.Contains ("large")) {
					_largeList.Add (informationList [i].imageName);
				}
			}
			// With no match, the four defaults are used.
			if (_largeList.Count == 0) _largeList = SampleLargeListForDefault ();
			return _largeList;
		}

		private List<string> SampleSubListForNewArrival (List<Common.NewArrival.Information> informationList) {
			var _subList = new List<string> ();
			for (var i = 0; i < 6; ++i) {
				// Medium and small entries share one list, as in the default set; with no match,
				// the 15 defaults are used.
				if (informationList [i].imageName.Contains ("medium") || informationList [i].imageName.Contains ("small")) {
					_subList.Add (informationList [i].imageName);
				}
			}
			if (_subList.Count == 0) _subList = SampleSubListForDefault ();
			return _subList;
		}
	}
}
