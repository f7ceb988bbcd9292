/*
 * Runs the new-arrivals shelf screen for the active scene (Cake, Ice, Cookie or LunchPlate): it
 * queues scene-specific sprites and sounds, builds backgrounds, a coaster strip and six item
 * sprites, then plays an intro animation. Awake publishes the instance so ItemNumber can read
 * currentPage. Perform creates all parts and fills page 1 from the cached new-arrival list;
 * OnPerform, registered to run after Perform, animates the coasters onto the shelf and only then
 * enables shelf input and shows the page tag, next button and labels. SlideRight cycles pages 1 to
 * 3 by reusing the same six items, PhaseToNext saves state and leaves, and Escape asks to return
 * home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;

namespace Assemblies.Common.NewArrivalShelf
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {

        /// <summary>
        /// Kept so the intro can slide it down by 500 at the end of OnPerform.
        /// </summary>
        private Background3 bg3;
        /// <summary>
        /// Kept to switch eventReceivable: on when the intro ends, off when PhaseToNext starts.
        /// </summary>
        private ItemShelf shelf;

        /// <summary>
        /// Parent of the six coasters; sliding it to x = 0 in OnPerform moves them all together.
        /// </summary>
        private CoasterArea coasterArea;
        /// <summary>
        /// One coaster per slot; each is the parent of the Item at the same index, so moving a
        /// coaster carries its item with it.
        /// </summary>
        private ItemCoaster[] coasterList = new ItemCoaster[6];

        /// <summary>
        /// The six item sprites, created once in SetItems and reused on every page by swapping
        /// imageName, scale and y.
        /// </summary>
        private Item[] itemList = new Item[6];
        private ItemNumberTag itemNumber;

        private ButtonNext buttonNext;

        /// <summary>
        /// Labels placed at NEW_LABEL_POSITIONS; visible only while currentPage is 1.
        /// </summary>
        private ItemWord2[] itemWord2List = new ItemWord2[6];

        /// <summary>
        /// 1-based page number, cycling 1, 2, 3; public because ItemNumber compares it with its id.
        /// Page p shows list entries (p - 1) * 6 to p * 6 - 1, so page 2 shows entries 6 to 11.
        /// </summary>
        public int currentPage = 1;

        /// <summary>
        /// Set by the scene's SetItem* method and read again on every page change; null until
        /// SetItems runs.
        /// </summary>
        private List<Models.Common.NewArrival.Information> informationList;

        /// <summary>
        /// Label positions as a 3 by 2 grid: x at -485, 0 and 485, y at 500 for the top row and 0
        /// for the bottom, indexed left to right then top to bottom.
        /// </summary>
        private static readonly Vector2[] NEW_LABEL_POSITIONS = new Vector2[]
        {
            new Vector2(-485, 500), new Vector2(0, 500), new Vector2(485, 500),
            new Vector2(-485,   0), new Vector2(0,   0), new Vector2(485,   0)
        };

        /// <summary>
        /// Set in Awake, so the most recently awakened Container replaces any earlier one.
        /// </summary>
        private static Container _instance = null;
        public static Container instance
        {
            get
            {
                return _instance;
            }
        }

        public override void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Queues the paging, select, move and star sounds plus the shared parts sheet, then adds
        /// the history sheet that SetItems uses for this scene; any other scene name adds no
        /// history sheet.
        /// </summary>
        private void PrepareResources()
        {
            AddPrepareAudioItem("Common/NewArrivalShelf/SE_PagingShelf");
            AddPrepareAudioItem("Common/SE_Select_01");
            AddPrepareAudioItem("Common/NewArrivalShelf/SE_MoveToShelf");
            AddPrepareAudioItem("Common/NewArrivalShelf/SE_ExplodeStars");
            AddPrepareSpriteSheet("Common/NewArrival/Parts01");

            Scene scene = SceneManager.GetActiveScene();
            switch (scene.name)
            {
                case "Cake":
                    AddPrepareSpriteSheet("Cake/Decoration/Histories");
                    break;
                case "Ice":
                    AddPrepareSpriteSheet("Ice/Decoration/Histories");
                    break;
                case "Cookie":
                    AddPrepareSpriteSheet("Cookie/Decoration/Histories");
                    break;
                case "LunchPlate":
                    AddPrepareSpriteSheet("LunchPlate/Arrange/Histories");
                    break;
            }
        }

        /// <summary>
        /// Resources are queued before base.Prepare, the added prepare delegate reports ready at
        /// once, and OnPerform is registered to run once Perform is done.
        /// </summary>
        public override void Prepare()
        {
            PrepareResources();
            base.Prepare();
            onPrepareDelegateList.Add(delegate { return true; });
            didPerformDelegateList.Add(OnPerform);
        }

        /// <summary>
        /// Builds the screen after base Perform finishes. Coasters are created before SetItems
        /// because each Item is instantiated as a child of coasterList[i].
        /// </summary>
        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Escape key-up opens the back-to-home dialog through ConfirmBackToHome.
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);

            Instantiate<Background1>();
            bg3 = Instantiate<Background3>();
            shelf = Instantiate<ItemShelf>();
            coasterArea = Instantiate<CoasterArea>();
            // Coasters start in a row below the shelf at y -550, 328 apart: x = -832 + 328 * i
            // gives -832 for i = 0 and 808 for i = 5.
            for (int i = 0; i < 6; i++)
            {
                var coasterItem = coasterArea.Instantiate<ItemCoaster>();
                coasterItem.position = new Vector2(-832 + 328 * i, -550);
                coasterList[i] = coasterItem;
            }
            SetItems();
            itemNumber = Instantiate<ItemNumberTag>();
            buttonNext = Instantiate<ButtonNext>();
            for (int i = 0; i < itemWord2List.Length; i++)
            {
                itemWord2List[i] = Instantiate<ItemWord2>();
                itemWord2List[i].position = NEW_LABEL_POSITIONS[i];
            }
        }

        /// <summary>
        /// Intro timeline: after 1 s the coaster area slides to x = 0 over 1 s; 2 s later each
        /// coaster flies to its slot; 2.5 s after that stars burst, then bg3 moves down and the
        /// controls appear.
        /// </summary>
        private void OnPerform()
        {
            sequence.Init("ShowNewArrivalShelf")
                .Wait(1f)
                .Add(() =>
                {
                    coasterArea.MoveToX(0f, 1f, ZennoVik.Tweens.EaseType.easeOutSine);
                }
                )
                .Wait(2f)
                .Add(() =>
                {
                    // Shelf slots as a 3 by 2 grid: x at -490, 0 and 490, y 120 for the top row
                    // and -310 for the bottom.
                    Vector2[] destinations = new Vector2[6]
                    {
                        new Vector2(-490, 120), new Vector2(0, 120), new Vector2(490, 120),
                        new Vector2(-490, -310), new Vector2(0, -310), new Vector2(490, -310),
                    };
                    // Each coaster gets its own sub-sequence, Move0 to Move5, started 0.25 s
                    // apart, so the last begins at 1.25 s and lands at 2.25 s, inside the 2.5 s
                    // wait that follows.
                    for (int i = 0; i < 6; i++)
                    {
                        // Copied into locals declared in the loop body so each delayed lambda
                        // keeps its own coaster and destination; a lambda capturing i would see
                        // the loop's final value.
                        var coasterItem = coasterList[i];
                        var destination = destinations[i];
                        sequence.Init(StringExtension.Sprintf("Move{0}", i))
                            .Wait(0.25f * i)
                            .Add(() =>
                            {
                                // X eases in while Y eases out over the same second, so the
                                // coaster follows a curve rather than a straight line.
                                coasterItem.MoveToX(destination.x, 1f, ZennoVik.Tweens.EaseType.easeInSine);
                                coasterItem.MoveToY(destination.y, 1f, ZennoVik.Tweens.EaseType.easeOutSine);
                            }
                            )
                            .Wait(1f)
                            .PlaySE("Common/NewArrivalShelf/SE_MoveToShelf")
                            .Run();
                    }
                }
                )
                .Wait(2.5f)
                .PlaySE("Common/NewArrivalShelf/SE_ExplodeStars")
                .Add(() =>
                {
                    Instantiate<ParticleExplodeStars>();
                }
                )
                .Wait(0.5f)
                .MoveByYWithWait(bg3, -500f, 1f, ZennoVik.Tweens.EaseType.easeOutSine)
                .Add(() =>
                {
                    // Runs only after bg3 has finished moving; shelf input is switched on here, at
                    // the very end of the intro.
                    itemNumber.Show();
                    buttonNext.Show();
                    shelf.eventReceivable = true;
                    for (int i = 0; i < itemWord2List.Length; i++)
                    {
                        itemWord2List[i].Show();
                    }
                }
                )
                .Run();
        }

        /// <summary>
        /// Picks the per-scene filler; a scene name outside the four cases creates no items and
        /// leaves informationList null.
        /// </summary>
        private void SetItems()
        {
            Scene scene = SceneManager.GetActiveScene();
            switch (scene.name)
            {
                case "Cake":
                    SetItemCake();
                    break;
                case "Ice":
                    SetItemIce();
                    break;
                case "Cookie":
                    SetItemCookie();
                    break;
                case "LunchPlate":
                    SetItemLunchPlate();
                    break;
            }
        }

        /// <summary>
        /// Fills the six items for currentPage from the cached Cake list. Slot i takes entry
        /// (currentPage - 1) * 6 + i, so the list needs at least currentPage * 6 entries; on page 1
        /// the slots take entries 0 to 5.
        /// </summary>
        private void SetItemCake()
        {
            informationList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cake);

            for (int i = 0; i < 6; i++)
            {
                Item item = coasterList[i].Instantiate<Item>();
                item.spriteSheetName = "Cake/Decoration/Histories";
                item.imageName = informationList[((currentPage - 1) * 6) + i].GetImageNameForHistory();
                // Checks run in order and the first substring match wins; only the side case moves
                // y here, the others keep the item's starting position.
                if (item.imageName.Contains("plate"))
                {
                    item.scale = Vector3.one * 0.75f;
                }
                else if (item.imageName.Contains("side"))
                {
                    item.scale = Vector3.one * 0.75f;
                    item.position = new Vector3(item.position.x, 20, item.position.z);
                }
                else
                {
                    item.scale = Vector3.one * 0.85f;
                }
                itemList[i] = item;
            }
        }

        /// <summary>
        /// Ice version of the page fill, with the same indexing as SetItemCake and Ice-specific
        /// scale and y per image name.
        /// </summary>
        private void SetItemIce()
        {
            informationList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Ice);

            for (int i = 0; i < 6; i++)
            {
                Item item = coasterList[i].Instantiate<Item>();
                item.spriteSheetName = "Ice/Decoration/Histories";
                item.imageName = informationList[((currentPage - 1) * 6) + i].GetImageNameForHistory();
                // A name containing both cup and small takes the cup values, because cup is tested
                // first.
                if (item.imageName.Contains("cup"))
                {
                    item.scale = Vector3.one * 0.55f;
                    item.position = new Vector3(item.position.x, 80, item.position.z);
                }
                else if (item.imageName.Contains("flavor"))
                {
                    item.scale = Vector3.one * 0.7f;
                }
                else if (item.imageName.Contains("small"))
                {
                    item.scale = Vector3.one * 0.6f;
                }
                else
                {
                    // Names matching none of the three tests get scale 0.6 and are raised to y
                    // 140.
                    item.scale = Vector3.one * 0.6f;
                    item.position = new Vector3(item.position.x, 140, item.position.z);
                }
                itemList[i] = item;
            }
        }

        /// <summary>
        /// Cookie version of the page fill, with the same indexing as SetItemCake.
        /// </summary>
        private void SetItemCookie()
        {
            informationList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cookie);

            for (int i = 0; i < 6; i++)
            {
                Item item = coasterList[i].Instantiate<Item>();
                item.spriteSheetName = "Cookie/Decoration/Histories";
                item.imageName = informationList[((currentPage - 1) * 6) + i].GetImageNameForHistory();
                // Tested in order roof, pillar, windowdoor, gardendeco; anything else gets scale
                // 0.85 at its starting position.
                if (item.imageName.Contains("roof"))
                {
                    item.scale = Vector3.one * 0.5f;
                }
                else if (item.imageName.Contains("pillar"))
                {
                    item.scale = Vector3.one * 0.35f;
                    item.position = new Vector3(item.position.x, 90, item.position.z);
                }
                else if (item.imageName.Contains("windowdoor"))
                {
                    item.scale = Vector3.one * 0.6f;
                }
                else if (item.imageName.Contains("gardendeco"))
                {
                    item.scale = Vector3.one * 0.6f;
                    item.position = new Vector3(item.position.x, 60, item.position.z);
                }
                else
                {
                    item.scale = Vector3.one * 0.85f;
                }
                itemList[i] = item;
            }
        }

        /// <summary>
        /// LunchPlate version; it has no final else, so a name containing none of main, large,
        /// medium or small keeps the Item's default scale and position.
        /// </summary>
        private void SetItemLunchPlate()
        {
            informationList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.LunchPlate);

            for (int i = 0; i < 6; i++)
            {
                Item item = coasterList[i].Instantiate<Item>();
                item.spriteSheetName = "LunchPlate/Arrange/Histories";
                item.imageName = informationList[((currentPage - 1) * 6) + i].GetImageNameForHistory();
                if (item.imageName.Contains("main"))
                {
                    item.scale = Vector3.one * 0.8f;
                }
                else if (item.imageName.Contains("large"))
                {
                    item.scale = Vector3.one * 0.7f;
                }
                else if (item.imageName.Contains("medium"))
                {
                    item.scale = Vector3.one * 0.8f;
                    item.position = new Vector3(item.position.x, 56, item.position.z);
                }
                else if (item.imageName.Contains("small"))
                {
                    item.scale = Vector3.one * 1f;
                }
                itemList[i] = item;
            }
        }

        /// <summary>
        /// Advances one page and wraps after 3: 1 to 2, 2 to 3, 3 back to 1. Three is the limit
        /// whatever the list length.
        /// </summary>
        public void SlideRight()
        {
            currentPage++;
            if (currentPage > 3)
            {
                currentPage = 1;
            }
            ChangePage();
        }

        /// <summary>
        /// Refreshes the screen for the new currentPage in order: labels, the six items, then the
        /// page tag.
        /// </summary>
        private void ChangePage()
        {
            if (currentPage == 1)
            {
                for (int i = 0; i < itemWord2List.Length; i++)
                {
                    itemWord2List[i].Show();
                }
            }
            else
            {
                for (int i = 0; i < itemWord2List.Length; i++)
                {
                    itemWord2List[i].Hide();
                }
            }

            // A page is filled only when it is complete: with 14 entries, page 2 (needs 12) swaps
            // images, but page 3 (needs 18) fades all six out, leaving entries 12 and 13 unshown.
            if (informationList.Count < (currentPage * 6))
            {
                ChangeNothingHistories();
            }
            else
            {
                Scene scene = SceneManager.GetActiveScene();
                switch (scene.name)
                {
                    case "Cake":
                        ChangeNextCakeHistories();
                        break;
                    case "Ice":
                        ChangeNextIceHistories();
                        break;
                    case "Cookie":
                        ChangeNextCookieHistories();
                        break;
                    case "LunchPlate":
                        ChangeNextLunchPlateHistories();
                        break;
                }
            }

            // Called after currentPage has changed so the tag matches the page now shown.
            itemNumber.SetPage();
        }

        /// <summary>
        /// Fades the items out without changing their image; the next complete page fades them back
        /// in through the ChangeNext*History methods.
        /// </summary>
        private void ChangeNothingHistories()
        {
            for (int i = 0; i < 6; i++)
            {
                itemList[i].FadeOut(0.25f);
            }
        }

        /// <summary>
        /// Starts six staggered swaps, one per slot.
        /// </summary>
        private void ChangeNextCakeHistories()
        {
            for (int i = 0; i < 6; i++)
            {
                ChangeNextCakeHistory(i);
            }
        }

        /// <summary>
        /// Swaps one slot on a sequence named Change_00 to Change_05: it starts 0.1 s * index late,
        /// fades out for 0.25 s, changes the image while hidden, then fades in. Slot 5 starts at
        /// 0.5 s and is visible again by 1.0 s.
        /// </summary>
        private void ChangeNextCakeHistory(int index)
        {
            var item = itemList[index];
            sequence.Init(StringExtension.Sprintf("Change_{0:D2}", index))
                .Wait(0.1f * index)
                .Add(() =>
                {
                    item.FadeOut(0.25f);
                }
                )
                .Wait(0.25f)
                .Add(() =>
                {
                    // currentPage is read when this step runs, not when the sequence is built.
                    item.imageName = informationList[((currentPage - 1) * 6) + index].GetImageNameForHistory();
                    // Every branch sets y because the item is reused across pages; without it a y
                    // of 20 left by a previous side image would carry over. The default y here is
                    // 50.
                    if (item.imageName.Contains("plate"))
                    {
                        item.scale = Vector3.one * 0.75f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("side"))
                    {
                        item.scale = Vector3.one * 0.75f;
                        item.position = new Vector3(item.position.x, 20, item.position.z);
                    }
                    else
                    {
                        item.scale = Vector3.one * 0.85f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    item.FadeIn(0.25f);
                }
                )
                .Run();
        }

        private void ChangeNextIceHistories()
        {
            for (int i = 0; i < 6; i++)
            {
                ChangeNextIceHistory(i);
            }
        }

        /// <summary>
        /// Ice counterpart of ChangeNextCakeHistory with the same timing; the values match
        /// SetItemIce, except that the flavor and small cases also reset y to 50.
        /// </summary>
        private void ChangeNextIceHistory(int index)
        {
            var item = itemList[index];
            sequence.Init(StringExtension.Sprintf("Change_{0:D2}", index))
                .Wait(0.1f * index)
                .Add(() =>
                {
                    item.FadeOut(0.25f);
                }
                )
                .Wait(0.25f)
                .Add(() =>
                {
                    item.imageName = informationList[((currentPage - 1) * 6) + index].GetImageNameForHistory();
                    if (item.imageName.Contains("cup"))
                    {
                        item.scale = Vector3.one * 0.55f;
                        item.position = new Vector3(item.position.x, 80, item.position.z);
                    }
                    else if (item.imageName.Contains("flavor"))
                    {
                        item.scale = Vector3.one * 0.7f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("small"))
                    {
                        item.scale = Vector3.one * 0.6f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else
                    {
                        item.scale = Vector3.one * 0.6f;
                        item.position = new Vector3(item.position.x, 140, item.position.z);
                    }
                    item.FadeIn(0.25f);
                }
                )
                .Run();
        }

        private void ChangeNextCookieHistories()
        {
            for (int i = 0; i < 6; i++)
            {
                ChangeNextCookieHistory(i);
            }
        }

        /// <summary>
        /// Cookie counterpart with the same staggered fade timing.
        /// </summary>
        private void ChangeNextCookieHistory(int index)
        {
            var item = itemList[index];
            sequence.Init(StringExtension.Sprintf("Change_{0:D2}", index))
                .Wait(0.1f * index)
                .Add(() =>
                {
                    item.FadeOut(0.25f);
                }
                )
                .Wait(0.25f)
                .Add(() =>
                {
                    item.imageName = informationList[((currentPage - 1) * 6) + index].GetImageNameForHistory();
                    // Values match SetItemCookie, with y reset to 50 in the branches where that
                    // method leaves it unchanged.
                    if (item.imageName.Contains("roof"))
                    {
                        item.scale = Vector3.one * 0.5f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("pillar"))
                    {
                        item.scale = Vector3.one * 0.35f;
                        item.position = new Vector3(item.position.x, 90, item.position.z);
                    }
                    else if (item.imageName.Contains("windowdoor"))
                    {
                        item.scale = Vector3.one * 0.6f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("gardendeco"))
                    {
                        item.scale = Vector3.one * 0.6f;
                        item.position = new Vector3(item.position.x, 60, item.position.z);
                    }
                    else
                    {
                        item.scale = Vector3.one * 0.85f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    item.FadeIn(0.25f);
                }
                )
                .Run();
        }

        private void ChangeNextLunchPlateHistories()
        {
            for (int i = 0; i < 6; i++)
            {
                ChangeNextLunchPlateHistory(i);
            }
        }

        /// <summary>
        /// LunchPlate counterpart; with no else branch, an unmatched name keeps the scale and y of
        /// the image it replaces.
        /// </summary>
        private void ChangeNextLunchPlateHistory(int index)
        {
            var item = itemList[index];
            sequence.Init(StringExtension.Sprintf("Change_{0:D2}", index))
                .Wait(0.1f * index)
                .Add(() =>
                {
                    item.FadeOut(0.25f);
                }
                )
                .Wait(0.25f)
                .Add(() =>
                {
                    item.imageName = informationList[((currentPage - 1) * 6) + index].GetImageNameForHistory();
                    if (item.imageName.Contains("main"))
                    {
                        item.scale = Vector3.one * 0.8f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("large"))
                    {
                        item.scale = Vector3.one * 0.7f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    else if (item.imageName.Contains("medium"))
                    {
                        item.scale = Vector3.one * 0.8f;
                        item.position = new Vector3(item.position.x, 56, item.position.z);
                    }
                    else if (item.imageName.Contains("small"))
                    {
                        item.scale = Vector3.one * 1f;
                        item.position = new Vector3(item.position.x, 50, item.position.z);
                    }
                    item.FadeIn(0.25f);
                }
                )
                .Run();
        }

        /// <summary>
        /// Leaves the shelf: stops shelf events, records for this scene that the new arrivals were
        /// seen and which selected subject items to exclude, then switches containers.
        /// </summary>
        public void PhaseToNext()
        {
            // Switched off first so the shelf takes no more events while the switch runs.
            shelf.eventReceivable = false;

            Scene scene = SceneManager.GetActiveScene();
            switch (scene.name)
            {
                case "Cake":
                    DAO.Prefs.GameDataPretendCakeShop.SetNewArrival(false);
                    DAO.Prefs.GameDataPretendCakeShop.PutSubjectExclude(Models.Common.Subject.instance.GetSelectedItemList());
                    break;
                case "Ice":
                    DAO.Prefs.GameDataPretendIceCream.SetNewArrival(false);
                    DAO.Prefs.GameDataPretendIceCream.PutSubjectExclude(Models.Common.Subject.instance.GetSelectedItemList());
                    break;
                case "Cookie":
                    DAO.Prefs.GameDataPretendCookieHouse.SetNewArrival(false);
                    DAO.Prefs.GameDataPretendCookieHouse.PutSubjectExclude(Models.Common.Subject.instance.GetSelectedItemList());
                    break;
                case "LunchPlate":
                    DAO.Prefs.GameDataPretendLunchPlate.SetNewArrival(false);
                    DAO.Prefs.GameDataPretendLunchPlate.PutSubjectExclude(Models.Common.Subject.instance.GetSelectedItemList());
                    break;
            }
            // LunchPlate goes to its own Choice container and the other scenes go to the shared
            // Subject container; both calls pass this Container as the second type.
            if (SceneManager.GetActiveScene().name.Equals("LunchPlate"))
            {
                Root.currentRoot.ToggleContainer<Assemblies.LunchPlate.Choice.Container, Container>();
            }
            else
            {
                Root.currentRoot.ToggleContainer<Assemblies.Common.Subject.Container, Container>();
            }
        }

        /// <summary>
        /// Shows a localized two-button dialog and returns true to the key handler whichever button
        /// is later tapped.
        /// </summary>
        public bool ConfirmBackToHome()
        {
            Color focusColor = Color.white;
            string confirmMessage = I18N.GetString("Dialog.BackToHome.Message");
            string confirmTitle = I18N.GetString("Dialog.BackToHome.Title");
            string positiveTitle = I18N.GetString("Dialog.BackToHome.ButtonPositive");
            string negativeTitle = I18N.GetString("Dialog.BackToHome.ButtonNegative");

            // Positive button: points the Tower model at the Main floor in tower mode, with the
            // launch floor matching this scene, then shows the Download container; any other scene
            // name leaves launchFloor unchanged.
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onPositiveButton = () =>
            {
                Models.Main.Tower.instance.selectFloorName = "Main";
                Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
                Scene scene = SceneManager.GetActiveScene();
                switch (scene.name)
                {
                    case "Cake":
                        Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Cake;
                        break;
                    case "Ice":
                        Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Ice;
                        break;
                    case "Cookie":
                        Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.CookieHouse;
                        break;
                    case "LunchPlate":
                        Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
                        break;
                }
                Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
                return true;
            };
            // Negative button: only hides the dialog.
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onNegativeButton = () =>
            {
                Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
                return true;
            };
            ZennoVik.Utilities.UI.ShowDialog(confirmMessage, confirmTitle, positiveTitle, negativeTitle, onPositiveButton, onNegativeButton, null, focusColor);
            return true;
        }
    }
}
