/*
 * Builds the ice-cream subject lists for a session and holds the chosen cup index in one shared
 * object. If the new-arrival screen should show, Initialize draws flavour, cup and decoration
 * names from the cached new-arrival entries and passes empty exclusions. Otherwise it generates
 * the default name sets and reads the three stored exclusion lists. Either set goes to
 * Common.Subject, whose result becomes subjectSelectedList and, on the default route only, is
 * saved back as exclusions. DecorationInfo is a plain record of a decoration's kind, position,
 * rotation and sorting order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;

namespace Models.Ice {
    public class Ice {
        public enum DecorationKind{
            Flavor,           
            Small,
            Large,
        }

        public class DecorationInfo {          
            public DecorationKind kind;
            public Vector2 position;
            public float rotate;
            public int sortingOrder;

            public DecorationInfo (DecorationKind kind, Vector2 pos, float rotate, int order)
            {                
                this.kind = kind;
                this.position = pos;
                this.rotate = rotate;
                this.sortingOrder = order;
            }
        }

        private static Ice _instance;
        /// <summary>
        /// Plain stored value; nothing here checks it against the six default cups.
        /// </summary>
        private int _cupIndex;
        private List<string> _subjectSelectedList;

        /// <summary>
        /// This constructor is public, unlike the other models' constructors, so new Ice() makes an
        /// object separate from instance and shares none of its state.
        /// </summary>
        public Ice() {
        }

        public static Ice instance {
            get {
                if(_instance == null)
                    _instance = new Ice();
                return _instance;
            }
        }

        public int cupIndex {
            get { return _cupIndex; }
            set { _cupIndex = value; }
        }

        public List<string> subjectSelectedList {
            get { return _subjectSelectedList; }
        }

        public void Initialize() {
            List<string> flavorList = null;
            List<string> cupList = null;
            List<string> decorationList = null;
            var subjectExcludedList = new List<string> ();
            var subjectExcludedListIncludingWheel = new List<string> ();
            var subjectExcludedListIncludingWheelAndRandomGame = new List<string> ();

            var shouldShowNewArrivalScreen = DAO.Prefs.GameDataPretendIceCream.GetShouldShowNewArrivalScreen ();
            // On this branch the three exclusion lists stay empty, so no stored exclusions apply.
            if (shouldShowNewArrivalScreen) {
                var informationList = Common.NewArrival.instance.GetInformationListFromCache (Common.NewArrival.ContentType.Ice);
                flavorList = SampleFlavorListForNewArrival (informationList);
                cupList = SampleCupListForNewArrival (informationList);
                decorationList = SampleDecorationListForNewArrival (informationList);
            } else {
                flavorList = SampleFlavorListForDefault ();
                cupList = SampleCupListForDefault ();
                decorationList = SampleDecorationListForDefault ();
                subjectExcludedList = DAO.Prefs.GameDataPretendIceCream.GetSubjectExclude (0);
                subjectExcludedListIncludingWheel = DAO.Prefs.GameDataPretendIceCream.GetSubjectExclude (1);
                subjectExcludedListIncludingWheelAndRandomGame = DAO.Prefs.GameDataPretendIceCream.GetSubjectExclude (2);
            }

            _subjectSelectedList = Common.Subject.instance.Initialize<Assemblies.Ice.Choice.Container> (
                "Ice/Subject/Parts01",
                "Ice/Subject/Voice_Guide01_Ice",
                new Common.Subject.SubjectItems (
                    flavorList,
                    cupList,
                    decorationList,
                    subjectExcludedList,
                    subjectExcludedListIncludingWheel,
                    subjectExcludedListIncludingWheelAndRandomGame
                )
           );
            // Skipped after a new-arrival run, so that session does not overwrite the stored
            // exclusions.
            if (!shouldShowNewArrivalScreen) {
                DAO.Prefs.GameDataPretendIceCream.PutSubjectExclude (_subjectSelectedList);
            }
        }

        private List<string> SampleFlavorListForDefault () {
            var flavorList = new List<string> ();
            for (var i = 0; i < 20; ++i) {
                flavorList.Add (StringExtension.Sprintf ("flavor_{0:D2}", i + 1));
            }
            return flavorList;
        }

        private List<string> SampleCupListForDefault () {
            var cupList = new List<string> ();
            // Cup names keep the icon_ prefix (icon_cup_01 to icon_cup_06), unlike the flavour and
            // decoration names.
            for (var i = 0; i < 6; ++i) {
                cupList.Add (StringExtension.Sprintf ("icon_cup_{0:D2}", i + 1));
            }
            return cupList;
        }

        private List<string> SampleDecorationListForDefault () {
            var decorationList = new List<string> ();
            // Ten small names come before five large ones, giving 15 in that order.
            for (var i = 0; i < 10; ++i) {
                decorationList.Add (StringExtension.Sprintf ("small_{0:D2}", i + 1));
            }
            for (var i = 0; i < 5; ++i) {
                decorationList.Add (StringExtension.Sprintf ("large_{0:D2}", i + 1));
            }
            return decorationList;
        }

        /// <summary>
        /// Scans only the first six cached entries. A flavor match has icon_ removed, so
        /// icon_flavor_07 becomes flavor_07 like the defaults; with no match, all 20 defaults are
        /// used.
        /// </summary>
        private List<string> SampleFlavorListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var _flavorList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                if (informationList [i].imageName.Contains ("flavor")) {
                    _flavorList.Add (informationList [i].imageName.Replace ("icon_", string.Empty));
                }
            }
            if (_flavorList.Count == 0) _flavorList = SampleFlavorListForDefault ();
            return _flavorList;
        }

        private List<string> SampleCupListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var _cupList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                // Matching names are kept whole, which fits the icon_cup_ form of the defaults.
                // With no match, the six defaults are used.
                if (informationList [i].imageName.Contains ("cup")) {
                    _cupList.Add (informationList [i].imageName);
                }
            }
            if (_cupList.Count == 0) _cupList = SampleCupListForDefault ();
            return _cupList;
        }

        private List<string> SampleDecorationListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var _decorationList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                // Either substring qualifies, and icon_ is removed, so icon_small_03 is stored as
                // small_03. An empty result falls back to all 15 defaults.
                if (informationList [i].imageName.Contains ("small") || informationList [i].imageName.Contains ("large")) {
                    _decorationList.Add (informationList [i].imageName.Replace ("icon_", string.Empty));
                }
            }
            if (_decorationList.Count == 0) _decorationList = SampleDecorationListForDefault ();
            return _decorationList;
        }
    };
}
