/*
 * Runs the new-arrival reveal screen. Before the screen is built, it queues shared assets plus the
 * BGM and sprite sheets for whichever content scene is loaded. Perform then builds the
 * backgrounds, a lid, a hint finger, a caption, a dish area holding six sized and centred items,
 * and a row of six coasters. A tap on the lid goes through ItemLid to OpenLid, which runs one
 * timed sequence: it lifts the lid, shows the caption and stars, restarts the BGM, slides each
 * item onto its coaster and then switches to the shelf container. itemList and coasterList are
 * filled in Perform and read later by OpenLid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using Models.Common;
using Assemblies.Common;
using Models.Main;

namespace Assemblies.Common.NewArrival
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        /// <summary>
        /// Static accessor that ItemLid uses to reach this screen; Awake sets it, so it refers to
        /// the most recently awakened Container.
        /// </summary>
        new public static Container instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Six item slots, filled by SetItems in the order of the cached information list; OpenLid
        /// pairs itemList[i] with coasterList[i].
        /// </summary>
        Item[] itemList = new Item[6];
        /// <summary>
        /// Coasters created in Perform; OpenLid uses each coaster's x as the landing x for the item
        /// with the same index.
        /// </summary>
        ItemCoaster[] coasterList = new ItemCoaster[6];

        /// <summary>
        /// The lid is wobbled by its own Perform; OpenLid rotates it back to 0 and lifts it away.
        /// </summary>
        ItemLid lid;
        /// <summary>
        /// Parent of the dish and the items, so one MoveByY in OpenLid raises all of them together.
        /// </summary>
        DishArea dishArea;
        /// <summary>
        /// Parent of the coasters; OpenLid slides it to x 0 before the items move.
        /// </summary>
        CoasterArea coasterArea;

        /// <summary>
        /// bg_fin, word and star are shown during the reveal and hidden or destroyed about ten
        /// seconds later in the same sequence.
        /// </summary>
        Bg_fin bg_fin;
        ItemWord1 word;
        ParticleStarW star;

        /// <summary>
        /// Kept only so OpenLid can destroy it when the lid is tapped.
        /// </summary>
        Finger finger;

        static Container _instance = null;

        public Container()
            : base()
        {
        }

        public override void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Queues the assets this screen always needs, then the BGM and sprite sheets of the
        /// content scene that GetCurrentSceneName finds; the "Ice" case adds two sheets. The BGM
        /// paths must match the ones PlayBGM later plays.
        /// </summary>
        void PrepareResources()
        {
            AddPrepareAudioItem("Common/SE_Select_01");
            AddPrepareAudioItem("Common/NewArrival/SE_Lid");
            AddPrepareAudioItem("Common/NewArrival/SE_ShowNewItem");
            AddPrepareAudioItem("Common/NewArrival/SE_MoveNewItem");

            AddPrepareRawImage("Common/bg_fin");
            AddPrepareSpriteSheet("Common/NewArrival/Parts01");

            // GetCurrentSceneName returns string.Empty when no content scene is loaded, so an
            // unknown scene falls to the default case and only the common assets are queued.
            string currentSceneName = GetCurrentSceneName();
            if (currentSceneName != null)
            {
                switch (currentSceneName)
                {
                    case "Cake": 
                        AddPrepareAudioItem("Cake/Common/bgm_cake");
                        AddPrepareSpriteSheet("Cake/Decoration/Parts05");
                        break;
                    case "Ice":
                        AddPrepareAudioItem("Ice/Common/bgm_icecream");
                        AddPrepareSpriteSheet("Ice/Decoration/Parts02");
                        AddPrepareSpriteSheet("Ice/Subject/Parts01");
                        break;
                    case "Cookie":
                        AddPrepareAudioItem("Cookie/Common/BGM_cookiehouse");
                        AddPrepareSpriteSheet("Cookie/Decoration/Parts01");
                        break;
                    case "LunchPlate":
                        AddPrepareAudioItem("LunchPlate/Common/bgm_lunchplate");
                        AddPrepareSpriteSheet("LunchPlate/Arrange/Parts02");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The scene assets are queued before base.Prepare runs; the added delegate returns true at
        /// once and adds no further wait.
        /// </summary>
        public override void Prepare()
        {
            PrepareResources();
            base.Prepare();

            onPrepareDelegateList.Add(delegate()
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            // Runs the base setup first, then records the view event before any parts are created.
            yield return StartCoroutine(base.Perform());
            Models.Common.Analytics.SendWithContents("View.NewArrival");

            // Escape key-up opens the back-to-home dialog for as long as this screen is
            // registered.
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);

            Instantiate<Background1>();
            Instantiate<Background2>();

            bg_fin = Instantiate<Bg_fin>();

            lid = Instantiate<ItemLid>();

            finger = Instantiate<Finger>();

            word = Instantiate<ItemWord1>();

            dishArea = Instantiate<DishArea>();
            // The dish and, through SetItems, every item are created inside dishArea, so they
            // share its later vertical move.
            dishArea.Instantiate<ItemDish>();
            SetItems();

            coasterArea = Instantiate<CoasterArea>();
            // Coaster x runs -832, -504, -176, 152, 480, 808 (a 328 step) at y -468, in
            // coasterArea's own coordinates.
            for (int i = 0; i < 6; i++)
            {
                ItemCoaster coaster = coasterArea.Instantiate<ItemCoaster>();
                coaster.position = new Vector2(-832.0f + 328.0f * i, -468.0f);
                coasterList[i] = coaster;
            }
        }

        /// <summary>
        /// Called by ItemLid after that lid has turned off its own events. finger is destroyed at
        /// the start, so this relies on running once. The BGM is stopped here and restarted by
        /// PlayBGM after the reveal sound.
        /// </summary>
        public void OpenLid()
        {
            Destroy(finger.gameObject);

            ResourceLoader.instance.StopBGM();
            sequence.InitOrLoad("OpenLid", false, -1)
                .Wait(0.25f)
                .Add(delegate()
                {
                    // Brings the lid back to angle 0, because stopping the wobble in ItemLid can
                    // leave it tilted.
                    lid.RotateToZ(0.0f, 0.25f, EaseType.linear, LoopType.none);
                })
                .Wait(0.25f)
                .Add(delegate()
                {
                    // Lifts the lid 2000 units over 0.75 s; the sequence moves on after 0.25 s,
                    // while the lid is still rising.
                    lid.MoveToY(2000.0f, 0.75f, EaseType.easeInOutSine, LoopType.none);
                })
                .Wait(0.25f)
                .PlaySE("Common/NewArrival/SE_ShowNewItem")
                .Add(delegate()
                {
                    bg_fin.Show();
                    word.Show();
                    // The particle is kept in star so the hide step can destroy it.
                    star = Instantiate<ParticleStarW>();
                })
                .Wait(8.0f)
                .WaitForFinishPlaySE()
                .Add(delegate()
                {
                    // Reached only after both the 8 s wait and the end of the reveal sound. The
                    // scene is read from the active scene here, not from the scan that
                    // PrepareResources used.
                    PlayBGM();
                })
                .Wait(2.0f)
                .Add(delegate()
                {
                    // Ends the reveal. The dish area rises 112 over 1 s while the coaster area
                    // slides to x 0 over 1.5 s; the next step waits 2 s, so both moves are
                    // finished first.
                    bg_fin.Hide();
                    word.Hide();
                    Destroy(star.gameObject);
                    dishArea.MoveByY(112.0f, 1.0f, EaseType.easeInOutSine, LoopType.none);
                    coasterArea.MoveToX(0.0f, 1.5f, EaseType.easeOutSine, LoopType.none);
                })
                .Wait(2.0f)
                .Add(delegate()
                {
                    // item and coaster are declared inside the loop body, so each closure captures
                    // its own pair. Each pair gets its own sequence, "Move0" to "Move5", so the
                    // six moves overlap. Item i starts after 0.25*i s and lands 1 s later; the
                    // last lands at 2.25 s, inside the 3 s wait that follows.
                    for (int i = 0; i < 6; i++)
                    {
                        Item item = itemList[i];
                        ItemCoaster coaster = coasterList[i];

                        sequence.Init(string.Format("Move{0}", i), false, -1)
                            .Wait(0.25f * i)
                            .Add(delegate()
                            {
                                // Target y is -10 plus the item's offsetY; for example, an Ice
                                // fallback item with offsetY 90 lands at y 80. X eases out and Y
                                // eases in over the same second, which bends the path.
                                Vector2 pos = new Vector2(coaster.position.x, -10.0f + item.offsetY);
                                item.MoveToX(pos.x, 1.0f, EaseType.easeOutSine, LoopType.none);
                                item.MoveToY(pos.y, 1.0f, EaseType.easeInSine, LoopType.none);
                            })
                            .Wait(1.0f)
                            .Add(delegate()
                            {
                                // Plays once per item, as each one lands.
                                ResourceLoader.instance.PlaySE("Common/NewArrival/SE_MoveNewItem", false);
                            })
                            .Run();
                    }
                })
                .Wait(3.0f)
                .Add(delegate()
                {
                    // Hands over to the NewArrivalShelf container, with this Container type as the
                    // second type argument.
                    TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.NewArrivalShelf.Container, Container>();
                })
                .Run();
        }

        /// <summary>
        /// Picks the BGM by the active scene's name; any other scene name leaves the BGM stopped
        /// after OpenLid.
        /// </summary>
        void PlayBGM()
        {
            Scene currentScene = SceneManager.GetActiveScene();
            string currentSceneName = currentScene.name;
            if (currentSceneName != null)
            {
                switch (currentSceneName)
                {
                    case "Cake":
                        ResourceLoader.instance.PlayBGM("Cake/Common/bgm_cake", false);
                        break;
                    case "Ice":
                        ResourceLoader.instance.PlayBGM("Ice/Common/bgm_icecream", false);
                        break;
                    case "Cookie":
                        ResourceLoader.instance.PlayBGM("Cookie/Common/BGM_cookiehouse", false);
                        break;
                    case "LunchPlate":
                        ResourceLoader.instance.PlayBGM("LunchPlate/Common/bgm_lunchplate", false);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Dispatches on the loaded content scene; with no match no SetItem method runs and
        /// itemList keeps its null entries.
        /// </summary>
        void SetItems()
        {
            string currentSceneName = GetCurrentSceneName();
            if (currentSceneName != null)
            {
                switch (currentSceneName)
                {
                    case "Cake":
                        SetItemCake();
                        break;
                    case "Cookie":
                        SetItemCookie();
                        break;
                    case "Ice":
                        SetItemIce();
                        break;
                    case "LunchPlate":
                        SetItemLunchPlate();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Checks every loaded scene, not just the active one, and keeps the last one whose name
        /// matches a content scene; it returns string.Empty when none match.
        /// </summary>
        string GetCurrentSceneName()
        {
            string name = string.Empty;

            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                string sceneName = scene.name;
                if (sceneName != null)
                {
                    switch (sceneName)
                    {
                        case "Cake":
                            name = "Cake";
                            break;
                        case "Cookie":
                            name = "Cookie";
                            break;
                        case "Ice":
                            name = "Ice";
                            break;
                        case "LunchPlate":
                            name = "LunchPlate";
                            break;
                        default:
                            break;
                    }
                }
            }

            return name;
        }

        /// <summary>
        /// Needs at least six entries in the cached Cake list; infoList[i] throws for a shorter
        /// list. Each item's image name picks a scale, a slot width and a vertical offset, with
        /// "plate" checked before "side" and anything else falling back to 153. The second loop
        /// then lays the row out centred on x 0.
        /// </summary>
        void SetItemCake()
        {
            float totalSizeDeltaX = 0.0f;
            List<Models.Common.NewArrival.Information> infoList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cake);
            for (int i = 0; i < 6; i++)
            {
                Models.Common.NewArrival.Information info = infoList[i];

                Item item = dishArea.Instantiate<Item>();
                item.spriteSheetName = info.spriteSheetName;
                item.imageName = info.imageName;

                if (item.imageName.Contains("plate"))
                {
                    item.scale = Vector3.one * 0.75f;
                    item.sizeDeltaX = 264.0f;
                }
                else if (item.imageName.Contains("side"))
                {
                    item.scale = Vector3.one * 0.75f;
                    item.sizeDeltaX = 264.0f;
                    item.offsetY = -30.0f;
                }
                else
                {
                    item.scale = Vector3.one * 0.85f;
                    item.sizeDeltaX = 153.0f;
                }
                totalSizeDeltaX += item.sizeDeltaX;
                itemList[i] = item;
            }

            // Each item's x is the left edge of the row plus half its own slot plus all earlier
            // full slots. With widths 264, 153, 153, 153, 153, 153 the total is 1029, so x0 =
            // -514.5 + 132 = -382.5 and x1 = -382.5 + 132 + 76.5 = -174. Each later x adds 153,
            // giving 438 for the last item, whose right edge is 514.5. The inner loop recomputes
            // the sum from the start for every i.
            for (int i = 0; i < itemList.Length; i++)
            {
                float x = -(totalSizeDeltaX / 2) + itemList[0].sizeDeltaX / 2;
                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        x += itemList[j].sizeDeltaX / 2 + itemList[j + 1].sizeDeltaX / 2;
                    }
                }
                // offsetY is added to the item's current y, and the same offset is applied again
                // to the coaster target in OpenLid.
                itemList[i].position = new Vector3(x, itemList[i].position.y + itemList[i].offsetY, 0);
            }
        }

        /// <summary>
        /// Same layout as SetItemCake over the Cookie list. The checks run in order: roof, then
        /// pillar, then windowdoor, then gardendeco, then a 153 fallback. The first substring found
        /// decides the item's values.
        /// </summary>
        void SetItemCookie()
        {
            float totalSizeDeltaX = 0.0f;
            List<Models.Common.NewArrival.Information> infoList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cookie);
            for (int i = 0; i < 6; i++)
            {
                Models.Common.NewArrival.Information info = infoList[i];

                Item item = dishArea.Instantiate<Item>();
                item.spriteSheetName = info.spriteSheetName;
                item.imageName = info.imageName;

                if (item.imageName.Contains("roof"))
                {
                    item.scale = Vector3.one * 0.2f;
                    item.sizeDeltaX = 272.0f;
                }
                else if (item.imageName.Contains("pillar"))
                {
                    item.scale = Vector3.one * 0.35f;
                    item.sizeDeltaX = 39.2f;
                    item.offsetY = 40.0f;
                }
                else if (item.imageName.Contains("windowdoor"))
                {
                    item.scale = Vector3.one * 0.6f;
                    item.sizeDeltaX = 202.8f;
                }
                else if (item.imageName.Contains("gardendeco"))
                {
                    item.scale = Vector3.one * 0.6f;
                    item.sizeDeltaX = 135.6f;
                    item.offsetY = 10.0f;
                }
                else
                {
                    item.scale = Vector3.one * 0.85f;
                    item.sizeDeltaX = 153.0f;
                }
                totalSizeDeltaX += item.sizeDeltaX;
                itemList[i] = item;
            }

            // Same centring as in SetItemCake: a running half-width sum from the row's left edge.
            for (int i = 0; i < itemList.Length; i++)
            {
                float x = -(totalSizeDeltaX / 2) + itemList[0].sizeDeltaX / 2;
                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        x += itemList[j].sizeDeltaX / 2 + itemList[j + 1].sizeDeltaX / 2;
                    }
                }
                itemList[i].position = new Vector3(x, itemList[i].position.y + itemList[i].offsetY, 0);
            }
        }

        /// <summary>
        /// Same layout over the Ice list. "cup" and "flavor" are tested before "small", so a name
        /// that contains both "cup" and "small" takes the cup values. The fallback carries the
        /// largest offsetY, 90.
        /// </summary>
        void SetItemIce()
        {
            float totalSizeDeltaX = 0.0f;
            List<Models.Common.NewArrival.Information> infoList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Ice);
            for (int i = 0; i < 6; i++)
            {
                Models.Common.NewArrival.Information info = infoList[i];

                Item item = dishArea.Instantiate<Item>();
                item.spriteSheetName = info.spriteSheetName;
                item.imageName = info.imageName;

                if (item.imageName.Contains("cup"))
                {
                    item.scale = Vector3.one * 0.55f;
                    item.sizeDeltaX = 242.0f;
                    item.offsetY = 30.0f;
                }
                else if (item.imageName.Contains("flavor"))
                {
                    item.scale = Vector3.one * 0.7f;
                    item.sizeDeltaX = 162.4f;
                }
                else if (item.imageName.Contains("small"))
                {
                    item.scale = Vector3.one * 0.6f;
                    item.sizeDeltaX = 139.20001f;
                }
                else
                {
                    item.scale = Vector3.one * 0.6f;
                    item.sizeDeltaX = 96.0f;
                    item.offsetY = 90.0f;
                }
                totalSizeDeltaX += item.sizeDeltaX;
                itemList[i] = item;
            }

            // Same centring as in SetItemCake, using the Ice widths.
            for (int i = 0; i < itemList.Length; i++)
            {
                float x = -(totalSizeDeltaX / 2) + itemList[0].sizeDeltaX / 2;
                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        x += itemList[j].sizeDeltaX / 2 + itemList[j + 1].sizeDeltaX / 2;
                    }
                }
                itemList[i].position = new Vector3(x, itemList[i].position.y + itemList[i].offsetY, 0);
            }
        }

        /// <summary>
        /// Same layout over the LunchPlate list. The fallback keeps scale 1 and a 148 slot. Only
        /// the "medium" case shifts the item vertically.
        /// </summary>
        void SetItemLunchPlate()
        {
            float totalSizeDeltaX = 0.0f;
            List<Models.Common.NewArrival.Information> infoList = Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.LunchPlate);
            for (int i = 0; i < 6; i++)
            {
                Models.Common.NewArrival.Information info = infoList[i];

                Item item = dishArea.Instantiate<Item>();
                item.spriteSheetName = info.spriteSheetName;
                item.imageName = info.imageName;

                if (item.imageName.Contains("main"))
                {
                    item.scale = Vector3.one * 0.8f;
                    item.sizeDeltaX = 192.0f;
                }
                else if (item.imageName.Contains("large"))
                {
                    item.scale = Vector3.one * 0.7f;
                    item.sizeDeltaX = 257.6f;
                }
                else if (item.imageName.Contains("medium"))
                {
                    item.scale = Vector3.one * 0.8f;
                    item.sizeDeltaX = 112.0f;
                    item.offsetY = 6.0f;
                }
                else
                {
                    item.scale = Vector3.one;
                    item.sizeDeltaX = 148.0f;
                }
                totalSizeDeltaX += item.sizeDeltaX;
                itemList[i] = item;
            }

            // Same centring as in SetItemCake, using the LunchPlate widths.
            for (int i = 0; i < itemList.Length; i++)
            {
                float x = -(totalSizeDeltaX / 2) + itemList[0].sizeDeltaX / 2;
                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        x += itemList[j].sizeDeltaX / 2 + itemList[j + 1].sizeDeltaX / 2;
                    }
                }
                itemList[i].position = new Vector3(x, itemList[i].position.y + itemList[i].offsetY, 0);
            }
        }

        /// <summary>
        /// Shows a localized yes/no dialog and returns true as soon as it is shown; the choice is
        /// handled later by the two delegates.
        /// </summary>
        public bool ConfirmBackToHome()
        {
            // White is passed as the dialog's backgroundColor through the named argument.
            Color? color = Color.white;
            string message = I18N.GetString("Dialog.BackToHome.Message");
            string title = I18N.GetString("Dialog.BackToHome.Title");
            string buttonPL = I18N.GetString("Dialog.BackToHome.ButtonPositive");
            string buttonNL = I18N.GetString("Dialog.BackToHome.ButtonNegative");

            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate yes = delegate()
            {
                // Points the Tower at the "Main" floor list in Tower launch mode; the floor then
                // comes from the active scene's name.
                Tower.instance.selectFloorName = "Main";
                Tower.instance.launchMode = Tower.LaunchMode.Tower;

                Scene scene = SceneManager.GetActiveScene();
                string sceneName = scene.name;
                if (sceneName != null)
                {
                    switch (sceneName)
                    {
                        // Maps each content scene to its Tower floor; "Cookie" maps to
                        // CookieHouse. Any other scene leaves launchFloor unchanged.
                        case "Cake":
                            Tower.instance.launchFloor = Tower.Floor.Cake;
                            break;
                        case "Ice":
                            Tower.instance.launchFloor = Tower.Floor.Ice;
                            break;
                        case "Cookie":
                            Tower.instance.launchFloor = Tower.Floor.CookieHouse;
                            break;
                        case "LunchPlate":
                            Tower.instance.launchFloor = Tower.Floor.LunchPlate;
                            break;
                        default:
                            break;
                    }
                }

                // Leaves this screen through the Download container once the Tower fields are set.
                Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();

                return true;
            };

            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate no = delegate()
            {
                // Only the dialog is hidden, so the reveal screen stays as it was.
                Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
                return true;
            };

            ZennoVik.Utilities.UI.ShowDialog(message, title, buttonPL, buttonNL, yes, no, backgroundColor: color);

            return true;
        }
    }
}
