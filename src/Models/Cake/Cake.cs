/*
 * Holds the single shared cake session: the chosen shape and cream color, plus the list of subject
 * items picked for the current round. Initialize builds candidate decoration and plate image
 * names, hands them to Subject.instance.Initialize, and keeps the selection it returns. The names
 * come either from the cached Cake new-arrival list or from fixed numbered defaults combined with
 * saved exclusion lists. Only the default path writes the selection back as the exclusion list, so
 * a new-arrival round leaves the stored one unchanged. Both CreamColorHexCode overloads map a
 * cream color to a six-digit hex string through one shared switch.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assemblies.Cake.Choice;
using Assemblies.Cake.Mix;
using Models.Common;
using Models.Cake.Enumerates;
using ZennoVik;

namespace Models.Cake
{
    public class Cake
    {
        /// <summary>
        /// インスタンス生成
        /// </summary>
        private static Cake _instance;

        Enumerates.CakeShape _cakeShape;

        Enumerates.CreamColor _creamColor;

        /// <summary>
        /// Null until Initialize runs; after that it holds whatever Subject.instance.Initialize
        /// returned.
        /// </summary>
        List<string> _subjectSelectedList;

        /// <summary>
        /// Prototypeの生成はprivate
        /// </summary>
        Cake()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static Cake instance
        {
            get
            {
                // The instance is created on first access and reused afterwards. The constructor
                // is private, so shape, cream and selection set by one caller are seen by every
                // other caller of this getter.
                if (_instance == null)
                {
                    _instance = new Cake();
                }

                return _instance;
            }
        }

        #region Properties

        public Models.Cake.Enumerates.CakeShape shape
        {
            get
            {
                return _cakeShape;
            }
            set
            {
                _cakeShape = value;
            }
        }

        public Models.Cake.Enumerates.CreamColor cream
        {
            get
            {
                return _creamColor;
            }
            set
            {
                _creamColor = value;
            }
        }

        public List<string> subjectSelectedList
        {
            get
            {
                return _subjectSelectedList;
            }
        }

        #endregion Properties


        public string CreamColorHexCode()
        {
            return GetCreamColorHexCode(cream);
        }

        public string CreamColorHexCode(Models.Cake.Enumerates.CreamColor creamColor)
        {
            return GetCreamColorHexCode(creamColor);
        }

        /// <summary>
        /// Both public overloads end here, and the parameterless one passes the stored cream. Each
        /// listed color yields six hex digits with no leading '#'. Any value outside the listed
        /// cases gets the same string as White.
        /// </summary>
        private string GetCreamColorHexCode(Models.Cake.Enumerates.CreamColor creamColor)
        {
            string hexCode = string.Empty;

            switch (creamColor)
            {
                case Models.Cake.Enumerates.CreamColor.Brown:
                    hexCode = "964317";
                    break;

                case Models.Cake.Enumerates.CreamColor.Green:
                    hexCode = "cbfeb1";
                    break;

                case Models.Cake.Enumerates.CreamColor.Orange:
                    hexCode = "f9c272";
                    break;

                case Models.Cake.Enumerates.CreamColor.Pink:
                    hexCode = "fcbac5";
                    break;

                case Models.Cake.Enumerates.CreamColor.Purple:
                    hexCode = "d0adf8";
                    break;

                case Models.Cake.Enumerates.CreamColor.White:
                    hexCode = "ffffff";
                    break;

                case Models.Cake.Enumerates.CreamColor.Yellow:
                    hexCode = "fae89d";
                    break;

                default:
                    hexCode = "ffffff";
                    break;
            }

            return hexCode;
        }

        public void Initialize()
        {
            List<String> subjectDecorationList;
            List<String> subjectPlateList;
            List<String> subjectNormalPartsHamburgerList  = new List<string>();
            List<String> subjectNormalPartsWienerList     = new List<string>();
            List<String> subjectNormalPartsVegetableList  = new List<string>();

            // This flag picks the candidate source. On the new-arrival branch the three
            // normal-parts lists stay empty, because they are loaded from prefs only on the
            // default branch.
            bool shouldShowNewArrival = DAO.Prefs.GameDataPretendCakeShop.GetShouldShowNewArrivalScreen();
            if (shouldShowNewArrival) {
                // The Cake list must already have been fetched, because both sampling helpers
                // index its first six entries.
                List<NewArrival.Information> informationList = NewArrival.instance.GetInformationListFromCache(NewArrival.ContentType.Cake);
                subjectDecorationList   = SampleDecorationListForNewArrival(informationList);
                subjectPlateList        = SamplePlateListForNewArrival(informationList);
            } else {
                subjectDecorationList   = SampleDecorationListForDefault();
                subjectPlateList        = SamplePlateListForDefault();
                // Reads each category's saved exclusion list so the subject picker receives it.
                subjectNormalPartsHamburgerList = DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(SubjectCategoryIndex.Hamburger);
                subjectNormalPartsWienerList    = DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(SubjectCategoryIndex.Wiener);
                subjectNormalPartsVegetableList = DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(SubjectCategoryIndex.Vegetable);
            }

            // The decoration list fills the first two item slots of SubjectItems. The returned
            // selection becomes subjectSelectedList.
            _subjectSelectedList = Subject.instance.Initialize<Assemblies.Cake.Choice.Container>
                (
                    "Cake/Subject/Parts01",
                    "Cake/Subject/Voice_Guide01_Cake",
                    new Subject.SubjectItems
                    (
                        subjectDecorationList,
                        subjectDecorationList,
                        subjectPlateList,
                        subjectNormalPartsHamburgerList,
                        subjectNormalPartsWienerList,
                        subjectNormalPartsVegetableList
                    )
                );
            // Only default rounds store the selection as the new exclusion list; new-arrival
            // rounds leave the stored one as it was.
            if (!shouldShowNewArrival) {
                DAO.Prefs.GameDataPretendCakeShop.PutSubjectExclude(_subjectSelectedList);
            }
        }

        private List<String> SampleDecorationListForDefault()
        {
            List<String> decorationList = new List<String>();
            // The {0:D2} pattern pads index+1 to two digits, so index 0 gives icon_item_special_01
            // and index 15 gives icon_item_special_16.
            for (int index = 0; index < 16; ++index)
            {
                decorationList.Add("icon_item_special_{0:D2}".Sprintf(index + 1));
            }
            return decorationList;
        }

        private List<String> SamplePlateListForDefault()
        {
            List<String> platesList = new List<String>();
            // Same naming scheme with four plates, icon_plate_01 through icon_plate_04.
            for (int index = 0; index < 4; ++index)
            {
                platesList.Add("icon_plate_{0:D2}".Sprintf(index + 1));
            }

            return platesList;
        }

        private List<String> SampleDecorationListForNewArrival(List<NewArrival.Information> informationList)
        {
            List<String> decorationList = new List<String>();

            // Scans exactly the first six entries and keeps the image names that contain special.
            // The list must therefore hold at least six entries.
            for (int i = 0; i < 6; ++i) {
                if (informationList[i].imageName.Contains("special")) {
                    decorationList.Add(informationList[i].imageName);
                }
            }

            // A single match is padded to two with a random default decoration that is not already
            // in the list. Zero matches, or two or more, are returned unchanged, so the result can
            // be empty.
            if (decorationList.Count == 1) {
                decorationList.Add(SampleDecorationForNewArrival(decorationList));
            }
            return decorationList;
        }

        private string SampleDecorationForNewArrival(List<String> decorationList) {
            // The int overload of Random.Range excludes its upper bound, so this draws 1 to 15. If
            // the drawn name is already in the list, the method recurses for a new draw until it
            // finds one that is not present.
            string decoration = "icon_item_special_{0:D2}".Sprintf(UnityEngine.Random.Range(1, 16));
            for (int index = 0; index < decorationList.Count; ++index) {
                if (decorationList[index] == decoration) {
                    return SampleDecorationForNewArrival(decorationList);
                }
            }
            return decoration;
        }

        private List<String> SamplePlateListForNewArrival(List<NewArrival.Information> informationList) {
            List<String> plateList = new List<String>();

            // Same six-entry scan, this time for image names that contain plate.
            for (int i = 0; i < 6; ++i) {
                if (informationList[i].imageName.Contains("plate")) {
                    plateList.Add(informationList[i].imageName);
                }
            }
            // When no new plate was found, the four default plates are used instead, so the
            // returned list is never empty.
            if (plateList.Count == 0) {
                plateList = SamplePlateListForDefault();
            }

            return plateList;
        }
    } // class Cake
} // namespace Models.Cake
