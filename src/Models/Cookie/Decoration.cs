/*
 * Builds the cookie-house subject lists for a play session and keeps the session's decoration step
 * and colour choice in one shared object. Initialize resets the step to Start. It then takes
 * candidate names either from the cached new-arrival entries or from the full default name sets
 * plus three stored exclusion lists, and passes them to Common.Subject, keeping what it returns.
 * Only the default route writes that result back to the stored exclusions. The constants size the
 * default name sets and one entry of PUT_AT_LEAST_NUM_LIST.
 */
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;

namespace Models.Cookie {
    public class Decoration : Base {
        /// <summary>
        /// Counts of numbered assets per category: the default samplers produce names from 01 up to
        /// these values, so ROOF_NUM 4 gives roof01 to roof04.
        /// </summary>
        public const int WINDOW_DOOR_NUM = 6;
        public const int WALL_DECO_NUM = 10;
        public const int PILLAR_NUM = 4;
        public const int ROOF_NUM = 4;
        public const int GARDEN_DECO_NUM = 5;

        /// <summary>
        /// Declared in step order from Start to Complete; Initialize puts the session back at Start
        /// and nothing in this class moves it further.
        /// </summary>
        public enum Process {
            Start, WallColor, WindowDoor, WallDeco, Pillar, Roof, Garden, Complete
        }

        /// <summary>
        /// Ten opaque colours (alpha 255), so colour indexes run from 0 to 9.
        /// </summary>
        public readonly static List<Color32> COLOR_LIST = new List<Color32> () {
            new Color32 (255, 225, 234, 255),
            new Color32 (221, 251, 255, 255),
            new Color32 (236, 255, 212, 255),
            new Color32 (255, 251, 212, 255),
            new Color32 (249, 209, 167, 255),
            new Color32 (255, 148, 181, 255),
            new Color32 (140, 241, 255, 255),
            new Color32 (207, 255, 103, 255),
            new Color32 (255, 226, 91, 255),
            new Color32 (239, 157, 68, 255)
        };
        /// <summary>
        /// Only WindowDoor, WallDeco and Garden have entries, so reading any other Process through
        /// the indexer throws KeyNotFoundException. The WallDeco value follows WALL_DECO_NUM,
        /// currently 10.
        /// </summary>
        public readonly static Dictionary<Process, int> PUT_AT_LEAST_NUM_LIST = new Dictionary<Process, int> () {
            { Process.WindowDoor, 2 },
            { Process.WallDeco, WALL_DECO_NUM },
            { Process.Garden, 3 }
        };

        /// <summary>
        /// -1 indexes no entry of COLOR_LIST. Initialize does not reset it, so a value from an
        /// earlier session stays until it is overwritten.
        /// </summary>
        public int colorIndex = -1;

        private Process _nowProcess;

        private static Decoration _instance;

        private List<string> _subjectSelectedList;

        private Decoration () {
        }

        public Process nowProcess {
            get { return _nowProcess; }
            set { _nowProcess = value; }
        }

        public List<string> subjectSelectedList {
            get { return _subjectSelectedList; }
        }

        /// <summary>
        /// Created on first read. The private constructor makes this the only object, so its state
        /// carries over from one Initialize call to the next.
        /// </summary>
        public static Decoration instance {
            get {
                if (_instance == null)
                    _instance = new Decoration ();
                return _instance;
            }
        }

        public void Initialize () {
            _nowProcess = Process.Start;

            // The three candidate lists are filled on both branches. The exclusion lists stay
            // empty on the new-arrival branch, so no stored exclusions apply there.
            List<string> roofList = null;
            List<string> wallDecorationList = null;
            List<string> gardenDecorationList = null;
            var subjectExcludedList = new List<string> ();
            var subjectExcludedListIncludingWheel = new List<string> ();
            var subjectExcludedListIncludingWheelAndRandomGame = new List<string> ();

            var shouldShowNewArrivalScreen = DAO.Prefs.GameDataPretendCookieHouse.GetShouldShowNewArrivalScreen ();
            if (shouldShowNewArrivalScreen) {
                var informationList = Common.NewArrival.instance.GetInformationListFromCache (Common.NewArrival.ContentType.Cookie);
                roofList = SampleRoofListForNewArrival (informationList);
                wallDecorationList = SampleWallDecorationListForNewArrival (informationList);
                gardenDecorationList = SampleGardenDecorationListForNewArrival (informationList);
            } else {
                roofList = SampleRoofListForDefault ();
                wallDecorationList = SampleWallDecorationListForDefault ();
                gardenDecorationList = SampleGardenDecorationListForDefault ();
                // The stored exclusion lists are read with arguments 0, 1 and 2 and are passed in
                // that order after the three candidate lists.
                subjectExcludedList = DAO.Prefs.GameDataPretendCookieHouse.GetSubjectExclude (0);
                subjectExcludedListIncludingWheel = DAO.Prefs.GameDataPretendCookieHouse.GetSubjectExclude (1);
                subjectExcludedListIncludingWheelAndRandomGame = DAO.Prefs.GameDataPretendCookieHouse.GetSubjectExclude (2);
            }

            _subjectSelectedList = Common.Subject.instance.Initialize<Assemblies.Cookie.Decoration.Container> (
                "Cookie/Subject/Parts01",
                "Cookie/Subject/VO_coockiehouse_questions_01",
                new Common.Subject.SubjectItems (
                    roofList,
                    wallDecorationList,
                    gardenDecorationList,
                    subjectExcludedList,
                    subjectExcludedListIncludingWheel,
                    subjectExcludedListIncludingWheelAndRandomGame
                )
            );
            // Only a default run records its selection as exclusions; a new-arrival run leaves the
            // stored lists as they were.
            if (!shouldShowNewArrivalScreen) {
                DAO.Prefs.GameDataPretendCookieHouse.PutSubjectExclude (_subjectSelectedList);
            }
        }

        private List<string> SampleRoofListForDefault () {
            var roofList = new List<string> ();
            for (var i = 0; i < ROOF_NUM; ++i) {
                roofList.Add (StringExtension.Sprintf ("roof{0:D2}", i + 1));
            }
            return roofList;
        }

        /// <summary>
        /// Wall decorations come before window-doors, all with a _left suffix: 10 plus 6 gives 16
        /// names, from walldeco01_left to windowdoor06_left.
        /// </summary>
        private List<string> SampleWallDecorationListForDefault () {
            var wallDecorationList = new List<string> ();
            for (var i = 0; i < WALL_DECO_NUM; ++i) {
                wallDecorationList.Add (StringExtension.Sprintf ("walldeco{0:D2}_left", i + 1));
            }
            for (var i = 0; i < WINDOW_DOOR_NUM; ++i) {
                wallDecorationList.Add (StringExtension.Sprintf ("windowdoor{0:D2}_left", i + 1));
            }
            return wallDecorationList;
        }

        private List<string> SampleGardenDecorationListForDefault () {
            var gardenDecorationList = new List<string> ();
            for (var i = 0; i < GARDEN_DECO_NUM; ++i) {
                gardenDecorationList.Add (StringExtension.Sprintf ("gardendeco{0:D2}", i + 1));
            }
            return gardenDecorationList;
        }

        /// <summary>
        /// Scans exactly the first six cached entries, so the list needs at least six. Matches have
        /// icon_ removed, so icon_roof03 becomes roof03 like the defaults. With no match the full
        /// default set is used, so the result is never empty.
        /// </summary>
        private List<string> SampleRoofListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var _roofList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                if (informationList [i].imageName.Contains ("roof")) {
                    _roofList.Add (informationList [i].imageName.Replace ("icon_", string.Empty));
                }
            }
            if (_roofList.Count == 0) _roofList = SampleRoofListForDefault ();
            return _roofList;
        }

        /// <summary>
        /// Uses the same six-entry scan, matching walldeco or windowdoor. Names are added
        /// unchanged, without the icon_ removal done for roofs, and an empty result falls back to
        /// all 16 defaults.
        /// </summary>
        private List<string> SampleWallDecorationListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var wallDecorationList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                if (informationList [i].imageName.Contains ("walldeco") || informationList [i].imageName.Contains ("windowdoor")) {
                    wallDecorationList.Add (informationList [i].imageName);
                }
            }
            if (wallDecorationList.Count == 0) wallDecorationList = SampleWallDecorationListForDefault ();
            return wallDecorationList;
        }

        /// <summary>
        /// Keeps matching names unchanged and falls back to gardendeco01 to gardendeco05 when none
        /// match.
        /// </summary>
        private List<string> SampleGardenDecorationListForNewArrival (List<Common.NewArrival.Information> informationList) {
            var _gardenDecorationList = new List<string> ();
            for (var i = 0; i < 6; ++i) {
                if (informationList [i].imageName.Contains ("gardendeco")) {
                    _gardenDecorationList.Add (informationList [i].imageName);
                }
            }
            if (_gardenDecorationList.Count == 0) _gardenDecorationList = SampleGardenDecorationListForDefault ();
            return _gardenDecorationList;
        }
    }
}
