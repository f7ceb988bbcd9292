/*
 * Runs the ice-cream decorating screen: the player drops flavors, then small toppings, then large
 * toppings onto target areas laid over a cup, and the finished cup is scored and handed to the
 * result screen. Perform builds the scene for the cup in Ice.instance.cupIndex and shows the first
 * flavor target. SetDecoration takes a screen drop position, converts it to ice-area coordinates
 * and routes it by the selected icon's kind to one of three placement methods, which snap an image
 * to the nearest target, count filled targets and show buttonNext once a phase is full.
 * PhaseToNext swaps in the next phase's targets or, after the large phase, runs PhaseToFinish,
 * which judges the cup, plays the answer reveal and sets up the result callbacks. The phase,
 * target list, per-slot images and the correct count in state are shared across these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using static ZennoVik.Utilities.Sequence;
using ZennoVik.Libraries;
using Assemblies.Common.Praise;
using Models.Main;
using DAO.Prefs;

namespace Assemblies.Ice.Decoration
{
    using Ice = Models.Ice.Ice;
    using Rect = ZennoVik.Assemblies.Core.Rect;
    using Result = Models.Common.Result;
    using Chara = Models.Common.Result.Chara;
    using CorrectState = Models.Common.Result.CorrectState;

    /// <summary>
    /// Scene container for decoration; the static instance property returns the Container whose
    /// Awake ran most recently.
    /// </summary>
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        #region Field

        /// <summary>
        /// Created in Perform and restyled in PhaseToFinish into the rotating finish backdrop.
        /// </summary>
        private Background background;
        private Panel panel;
        /// <summary>
        /// Parent of the cup, the cup front, the target areas and every placed decoration Image.
        /// judgeAnswer and the answer sequences find decorations by searching its children, and
        /// CalcTouchPos measures touches relative to its position.
        /// </summary>
        private IceArea iceArea;
        private AnswerTitle title;
        /// <summary>
        /// One board per subject item: index 0 sits top-left, 1 middle-left (the cup check), 2
        /// bottom-left, matching GetSubjectExclude(0), (1) and (2).
        /// </summary>
        private AnswerBoard[] boards = new AnswerBoard[3];
        private ParticleStarYW particleStarYW;
        /// <summary>
        /// Target areas of the current phase only. In the flavor phase SetTarget appends them one
        /// at a time, so a list index equals the flavor order; the small and large phases destroy
        /// the list and rebuild it at once.
        /// </summary>
        private List<TargetArea> targetAreas = new List<TargetArea>();
        /// <summary>
        /// Placed images by slot: 0–4 for the five flavors, 5–7 for the three small toppings
        /// (target index + 5), 8–9 for the two large toppings (target index + 8). Keeping one image
        /// per slot lets a second drop on a filled target rename the existing picture instead of
        /// stacking another.
        /// </summary>
        private Image[] decoImageList = new Image[10];

        /// <summary>
        /// Icon currently held by the player; SetDecoration ignores drops while it is null, and
        /// each placement method clears it after a drop whether or not a target was hit.
        /// </summary>
        public Icon selectedIcon;

        private static Container _instance;

        public static Container instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Flavor targets filled so far; it is also the list index of the one open flavor target,
        /// because SetTarget adds the next target only after this value rises.
        /// </summary>
        private int flavorCount = 0;

        /// <summary>
        /// Small toppings still to place; starts at 3, the length of every smallList entry, and
        /// counts down in SetDecoSmall.
        /// </summary>
        private int smallCount = 3;

        /// <summary>
        /// Large toppings still to place; starts at 2, the length of every largeList entry, and
        /// counts down in SetDecoLarge.
        /// </summary>
        private int largeCount = 2;

        /// <summary>
        /// Flavor targets per cup, indexed by cupIndex - 1. Each DecorationInfo holds a kind, a
        /// position in ice-area coordinates, a z rotation in degrees and a sorting order, read back
        /// as position, rotate and sortingOrder. Every cup has five entries, filled in list order;
        /// cups 1 to 3 share one layout.
        /// </summary>
        private List<List<Ice.DecorationInfo>> flavorList = new List<List<Ice.DecorationInfo>>() {
            // カップ1
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-130f, 380f), 0f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (170f, 390f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (30f, 610f), 0f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (230f, 560f), -30f, 1),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-220f, 550f), 30f, 1),
            },
            // カップ2
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-130f, 380f), 0f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (170f, 390f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (30f, 610f), 0f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (230f, 560f), -30f, 1),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-220f, 550f), 30f, 1),
            },
            // カップ3
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-130f, 380f), 0f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (170f, 390f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (30f, 610f), 0f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (230f, 560f), -30f, 1),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-220f, 550f), 30f, 1),
            },
            // カップ4
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-120f, 640f), 0f, 1),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-10f, 800f), -20f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-190f, 920f), 30f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (40f, 1020f), -30f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-190f, 1180f), 10f, 5),
            },
            // カップ5
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-120f, 690f), 10f, 5),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (140f, 710f), -20f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 ( 155f, 910f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-100f, 900f), 10f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (60f, 1140f), -20f, 1),
            },
            // カップ6
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-120f, 390f), 10f, 5),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (120f, 410f), -20f, 4),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 ( 150f, 600f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-120f, 600f), 10f, 2),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (10f, 820f), -20f, 1),
            },
        };

        /// <summary>
        /// Small topping targets per cup, three each; the middle one carries a higher sorting order
        /// than the two tilted side ones, which use 0. SetSmallTarget also resizes these areas to
        /// 232 by 232.
        /// </summary>
        private List<List<Ice.DecorationInfo>> smallList = new List<List<Ice.DecorationInfo>>() {
            // カップ1
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-390f, 720f), 30f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (10f, 800f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (330f, 780f), -30f, 0),
            },
            // カップ2
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-390f, 720f), 30f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (10f, 800f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (380f, 760f), -30f, 0),
            },
            // カップ3
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-390f, 720f), 30f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (10f, 800f), 0f, 3),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (380f, 760f), -30f, 0),
            },
            // カップ4
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-400f, 1080f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-190f, 1390f), 0f, 6),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (130f, 1240f), -40f, 0),
            },
            // カップ5
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-220f, 1090f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (60f, 1350f), 0f, 5),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (325f, 1100f), -50f, 0),
            },
            // カップ6
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-250f, 820f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (10f, 1010f), 0f, 5),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (310f, 760f), -50f, 0),
            },
        };

        /// <summary>
        /// Large topping targets per cup, two each, mirrored left and right with opposite tilts and
        /// sorting order 0.
        /// </summary>
        private List<List<Ice.DecorationInfo>> largeList = new List<List<Ice.DecorationInfo>>() {
            // カップ1
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-180f, 840f), 20f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (210f, 870f), -20f, 0),
            },
            // カップ2
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-180f, 840f), 20f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (210f, 870f), -20f, 0),
            },
            // カップ3
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-180f, 840f), 20f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (210f, 870f), -20f, 0),
            },
            // カップ4
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-380f, 800f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (210f, 880f), -40f, 0),
            },
            // カップ5
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-360f, 860f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (410f, 880f), -40f, 0),
            },
            // カップ6
            new List<Ice.DecorationInfo>() {
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (-370f, 580f), 40f, 0),
                new Ice.DecorationInfo (Ice.DecorationKind.Flavor, new Vector2 (380f, 580f), -40f, 0),
            },
        };

        private ButtonNext buttonNext;
        /// <summary>
        /// Phase being played; PhaseToNext switches on it and then moves it to the next enum value.
        /// It starts at the enum's zero value.
        /// </summary>
        private Ice.DecorationKind phase;
        /// <summary>
        /// Correct answer boards so far: CorrectSequence raises it by one per match and the closing
        /// step passes it to the result screen; InCorrectSequence leaves it unchanged.
        /// </summary>
        private CorrectState state;
        #endregion

        #region  Method
        /// <summary>
        /// Publishes this object through the static instance property; a later Container of this
        /// type would replace it.
        /// </summary>
        public override void Awake()
        {
            _instance = this;
        }
        /// <summary>
        /// Lists the voices, effects, sprite sheets and raw images the scene plays or shows so the
        /// base container can load them before Perform; the added delegate returns true at once,
        /// adding no condition of its own.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            AddPrepareAudioItem("Ice/Decoration/Voice_Guide01");
            AddPrepareAudioItem("Ice/Decoration/Voice_Guide02");
            AddPrepareAudioItem("Ice/Decoration/Voice_Guide03");
            AddPrepareAudioItem("Ice/Decoration/Voice_Guide04");
            AddPrepareAudioItem("Ice/Decoration/Voice_Guide05");
            AddPrepareAudioItem("Ice/Decoration/Voice_Guide06");
            AddPrepareAudioItem("Ice/Decoration/Voice_Praise_01");
            AddPrepareAudioItem("Ice/Decoration/Voice_Praise_02");
            AddPrepareAudioItem("Ice/Decoration/Voice_Praise_03");
            AddPrepareAudioItem("Ice/Decoration/Voice_Praise_04");
            AddPrepareAudioItem("Ice/Decoration/Voice_Praise_05");
            AddPrepareAudioItem("Ice/Decoration/Voice_Answer01");
            AddPrepareAudioItem("Ice/Decoration/Voice_Answer02");
            AddPrepareAudioItem("Common/CorrectCheck/SE_IncorrectAll");
            AddPrepareAudioItem("Common/CorrectCheck/VO_IncorrectAll_01");
            AddPrepareAudioItem("Common/CorrectCheck/VO_IncorrectAll_02");
            AddPrepareAudioItem("Cake/Choice/Voice_DecideSponge");
            AddPrepareAudioItem("Cake/Choice/Voice_SelectSponge");
            AddPrepareSpriteSheet("Ice/Decoration/Parts01");
            AddPrepareSpriteSheet("Ice/Decoration/Parts02");
            AddPrepareSpriteSheet("Common/Praise/Parts01");
            AddPrepareRawImage("Ice/Decoration/Background");
            AddPrepareRawImage("Ice/Decoration/Overlay");
            AddPrepareRawImage("Common/bg_fin");

            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        /// <summary>
        /// Builds the opening scene only after the base Perform coroutine has finished; nothing is
        /// yielded after the scene objects are created.
        /// </summary>
        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Escape, on key release, asks for confirmation to return home; the handler is
            // registered against this container.
            Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);

            // Guide01 then Guide02 are started as one sequence; the scene objects below are
            // created right after the call.
            sequence.Init("DecorationStart").PlayVoice("Ice/Decoration/Voice_Guide01").WaitForFinishPlayVoice().PlayVoice("Ice/Decoration/Voice_Guide02").Run();

            background = Instantiate<Background>();
            iceArea = Instantiate<IceArea>();
            // Places the ice area per cup: x is 300 throughout, y is -100 for cups 1, 2, 3 and 6,
            // -310 for cup 4 and -390 for cup 5. A cupIndex outside 1 to 6 leaves the default
            // position.
            switch (Ice.instance.cupIndex)
            {
                case 1:
                case 2:
                case 3:
                case 6:
                    iceArea.position = new Vector2(300, -100);
                    break;
                case 4:
                    iceArea.position = new Vector2(300, -310);
                    break;
                case 5:
                    iceArea.position = new Vector2(300, -390);
                    break;
            }

            iceArea.Instantiate<Cup>();
            // Cup 5 gets no CupFront, and every later CupFront access checks the same condition
            // before calling into it.
            if (Ice.instance.cupIndex != 5)
            {
                iceArea.Instantiate<CupFront>();
            }

            panel = Instantiate<Panel>();
            // The panel starts on flavor icons and only the first flavor target exists; later ones
            // appear one per newly filled target.
            panel.InitFlavor();
            SetTarget();

            buttonNext = Instantiate<ButtonNext>();
        }

        /// <summary>
        /// Moves the game forward one phase: leaving Flavor sets up small targets, leaving Small
        /// sets up large targets, leaving Large starts the finish sequence.
        /// </summary>
        public void PhaseToNext()
        {
            switch (phase)
            {
                case Ice.DecorationKind.Flavor:
                    SetSmallTarget();
                    break;
                case Ice.DecorationKind.Small:
                    SetLargeTarget();
                    break;
                case Ice.DecorationKind.Large:
                    PhaseToFinish();
                    break;
            }
            // The increment runs after the handler, so each case above names the phase being left
            // rather than the one entered.
            phase = (Ice.DecorationKind)((int)phase + 1);
        }

        /// <summary>
        /// Adds the flavor target at position flavorCount of the current cup's layout; for example,
        /// on cup 4 with two flavors placed it creates a target at (-190, 920) rotated 30 degrees
        /// with sorting order 3.
        /// </summary>
        private void SetTarget()
        {
            var info = flavorList[Ice.instance.cupIndex - 1][flavorCount];
            TargetArea targetArea = iceArea.Instantiate<TargetArea>();
            targetArea.position = info.position;
            targetArea.rotation = new Vector3(0, 0, info.rotate);
            targetArea.sortingOrder = info.sortingOrder;
            targetAreas.Add(targetArea);
        }

        private void SetSmallTarget()
        {
            // Flavor target areas go before small ones are made, so SetDecoSmall's nearest-target
            // search sees only small targets; placed flavor images are not in this list and stay
            // on the cup.
            for (var i = 0; i < targetAreas.Count; i++)
            {
                Destroy(targetAreas[i].gameObject);
            }
            targetAreas.Clear();

            SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("Ice/Decoration/Voice_Guide04", true);

            // The panel switches to small icons before the targets appear; the loop count follows
            // the cup's list, which is three for every cup.
            panel.InitSmall();
            for (var i = 0; i < smallList[Ice.instance.cupIndex - 1].Count; i++)
            {
                var info = smallList[Ice.instance.cupIndex - 1][i];
                TargetArea targetArea = iceArea.Instantiate<TargetArea>();
                // Only small targets get an explicit size; flavor and large targets keep
                // TargetArea's own default.
                targetArea.size = new Vector2(232f, 232f);
                targetArea.position = info.position;
                targetArea.rotation = new Vector3(0, 0, info.rotate);
                targetArea.sortingOrder = info.sortingOrder;
                targetAreas.Add(targetArea);
            }
        }

        private void SetLargeTarget()
        {
            // Same teardown as in SetSmallTarget: the small target areas are destroyed, the small
            // images already placed stay.
            for (var i = 0; i < targetAreas.Count; i++)
            {
                Destroy(targetAreas[i].gameObject);
            }
            targetAreas.Clear();

            SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("Ice/Decoration/Voice_Guide05", true);

            panel.InitLarge();
            for (var i = 0; i < largeList[Ice.instance.cupIndex - 1].Count; i++)
            {
                var info = largeList[Ice.instance.cupIndex - 1][i];
                TargetArea targetArea = iceArea.Instantiate<TargetArea>();
                targetArea.position = info.position;
                targetArea.rotation = new Vector3(0, 0, info.rotate);
                targetArea.sortingOrder = info.sortingOrder;
                targetAreas.Add(targetArea);
            }
        }

        /// <summary>
        /// Plays the reveal and result hand-off. judgeAnswer is called while the sequence is still
        /// being built, so the branch appended below depends on the decorations present when
        /// PhaseToFinish is called.
        /// </summary>
        private void PhaseToFinish()
        {
            // Turns off the kids timer display for the rest of the scene.
            SingletonMonoBehaviour<Assemblies.Common.KidsTimer.Manager>.instance.SetKidsTimerShowable(false);

            var sc =
                sequence.Init("PhaseToFinish")
                    .PlayVoice("Ice/Decoration/Voice_Finish")
                    .Add(() =>
                    {
                        panel.Hide();

                        // The background becomes bg_fin, tinted light blue, scaled to 1.75 and
                        // spinning a full turn every 10 seconds in an endless loop.
                        background.imageName = "Common/bg_fin";
                        background.color = new Color32(197, 250, 255, 255);
                        background.scale = new Vector3(1.75f, 1.75f, 1f);
                        background.RotateByZ(-360, 10, EaseType.linear, LoopType.loop);

                        particleStarYW = Instantiate<ParticleStarYW>();

                        // Cups 4 and 5, whose targets reach the highest y values (up to 1390),
                        // shrink to 0.8 while the ice area moves to (0, 0) over one second.
                        if (Ice.instance.cupIndex == 4 || Ice.instance.cupIndex == 5)
                        {
                            iceArea.ScaleTo(0.8f, 0.8f, 1f, EaseType.linear, LoopType.none);
                        }
                        iceArea.MoveTo(0f, 0f, 1f, EaseType.linear, LoopType.none);
                    })
                    .Wait(5f)
                    .PlayVoice("Ice/Decoration/Voice_Answer01")
                    .Add(() =>
                    {
                        title = Instantiate<AnswerTitle>();
                        // The answer title bounces into place at the centre two seconds before the
                        // decorations are dimmed.
                        title.MoveTo(0f, 0f, 1f, EaseType.easeOutBounce, LoopType.none);
                    })
                    .Wait(2f)
                    .PlaySE("Ice/Decoration/SE_HideAllDecoration")
                    .Add(() =>
                    {
                        // Stars stop, the title leaves upward, the ice area slides back to x 300
                        // at y 0, and the cup, cup front and every Image under the ice area drop
                        // to 0.2 alpha before the answer boards appear.
                        particleStarYW.Stop();

                        title.MoveTo(0, 1500f, 0.75f, EaseType.linear, LoopType.none);
                        iceArea.MoveTo(300f, 0f, 1f, EaseType.linear, LoopType.none);
                        iceArea.GetComponentInChildren<Cup>().alpha = 0.2f;
                        if (Ice.instance.cupIndex != 5)
                        {
                            iceArea.GetComponentInChildren<CupFront>().alpha = 0.2f;
                        }
                        Image[] images = iceArea.GetComponentsInChildren<Image>();
                        foreach (var item in images)
                        {
                            item.alpha = 0.2f;
                        }
                    })
                    .Wait(1.5f);

            // 判定
            if (judgeAnswer())
            {
                // At least one subject item found on the cup selects the scoring branch; otherwise
                // every board is shown without checks.
                sc = CorrectSequence(sc);
            }
            else
            {
                sc = InCorrectSequence(sc);
            }

            // Closing step, reached only after the chosen branch's last wait or voice has
            // finished.
            sc.Add(() =>
            {
                // 抜いたスポンジリスト
                List<Chara> spongeList;
                List<Chara> charaList =
                    new List<Chara>() {
                        Chara.Hellokitty,
                        Chara.Cinnamon,
                        Chara.Kuromi,
                        Chara.Keroppi,
                        Chara.Badtzmaru,
                        Chara.Mysweetpiano,
                        Chara.Mymelody,
                        Chara.Mimmy,
                        Chara.Pompompurin,
                    };
                // spongeList refers to the same list object as charaList, so Shuffle is applied to
                // charaList itself; it holds nine Chara values.
                spongeList = charaList;
                spongeList.Shuffle<Chara>();

                // Hands the list, the correct count in state, the BGM path and two callbacks to
                // the result model; when each callback is called is decided by Result.
                Result.instance.Initialize(
                    spongeList,
                    state,
                    "Ice/Common/bgm_icecream",
                    () =>
                    {
                        // First callback: set Tower to launch the Ice floor from the Main floor,
                        // then show the Download container.
                        Tower.instance.selectFloorName = "Main";
                        Tower.instance.launchMode = Tower.LaunchMode.Tower;
                        Tower.instance.launchFloor = Tower.Floor.Ice;

                        Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
                    },
                    () =>
                    {
                        // BGMが流れていない場合
                        if (!SingletonMonoBehaviour<ResourceLoader>.instance.IsPlaying("BGM") || SingletonMonoBehaviour<ResourceLoader>.instance.GetAudioSource("BGM").clip.name != "bgm_icecream")
                        {
                            // Starts the ice-cream BGM only when the BGM channel is silent or
                            // playing a different clip, so a track already running is not
                            // restarted.
                            SingletonMonoBehaviour<ResourceLoader>.instance.PlayBGM("Ice/Common/bgm_icecream");
                        }

                        // Runs before the stamp check, whichever screen follows.
                        Ice.instance.Initialize();

                        // ゲットしたスタンプ数取得
                        int stampNum = GameDataReward.GetStampNum();

                        // Routes on the stamp count: at 99, 199, 299, 399 or 499 it sets the floor
                        // to Ice and shows the Download container; any other count below 500
                        // toggles Subject to Reward; 500 or more toggles Subject to Result. For
                        // example 150 goes to Reward, 199 to Download, 500 to Result.
                        if (stampNum == 99 || stampNum == 199 || stampNum == 299
                            || stampNum == 399 || stampNum == 499)
                        {
                            // アイスクリームおじさんに戻る処理
                            Tower.instance.selectFloorName = "Ice";
                            // ロードを挟んでDLするか
                            Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
                        }
                        else if (stampNum < 500) // ミニゲーム(鍵)を出す場合
                        {
                            // 通常処理
                            TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.Subject.Container, Assemblies.Common.Reward.Container>(null, true, true);
                        }
                        else // スタンプブックを出す場合
                        {
                            // 通常処理
                            TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.Subject.Container, Assemblies.Common.Result.Container>(null, true, true);
                        }
                    });
                // The last-played time is saved before this container is swapped for the Result
                // container.
                GameDataPretendIceCream.SetLastPlayedTime();
                Root.instance.ToggleContainer<Assemblies.Common.Result.Container, Assemblies.Ice.Decoration.Container>(null, true, true);
            }).
            Run();
        }

        // 問題判定
        private bool judgeAnswer()
        {
            // Returns true as soon as any Image under the ice area has a name in the subject list,
            // so one matching decoration is enough to choose the scoring branch.
            Image[] images = iceArea.GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                // 問題に選ばれてるもの判定
                if (Ice.instance.subjectSelectedList.Contains(image.imageName))
                {
                    return true;
                }
            }

            // アイスカップはcup_〇というの名前が合っているか
            Regex regex = new Regex(@"[^0-9]");
            Cup cup = iceArea.GetComponentInChildren<Cup>();
            // Fallback on the cup: its image name reduced to digits is checked as
            // "icon_cup_<digits>", so a hypothetical "cup_3" becomes "icon_cup_3". A name without
            // digits becomes "icon_cup_".
            string val = regex.Replace(cup.imageName, string.Empty);
            if (Ice.instance.subjectSelectedList.Contains(string.Format("icon_cup_{0}", val)))
            {
                return true;
            }

            return false;
        }

        // 正解の場合
        private SequenceContainer CorrectSequence(SequenceContainer sc)
        {
            // Shows the three boards three seconds apart, then waits four seconds and plays
            // Answer02; each board adds one to state when its item is on the cup.
            sc.Add(() =>
                {
                    boards[0] = Instantiate<AnswerBoard>();
                    boards[0].position = new Vector2(100f, -50f);
                    boards[0].anchor = Rect.Anchor.TopLeft;
                    boards[0].pivot = Rect.Pivot.TopLeft;
                    // Board 0's answer is the first entry of GetSubjectExclude(0); every
                    // decoration Image with exactly that name gets the correct effect, so
                    // duplicates all flash, while state still rises only once.
                    boards[0].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(0)[0]);

                    bool isCorrect = false;
                    Image[] images;
                    images = iceArea.GetComponentsInChildren<Image>();

                    foreach (Image img in images)
                    {
                        if (img.imageName.Equals(boards[0].answer))
                        {
                            isCorrect = true;
                            img.StartCorrectEffect();
                        }
                    }

                    // The verdict and the state increment come one second later in their own
                    // sequence while the outer sequence keeps counting its three-second wait.
                    sequence.Init("correct").Wait(1.0f).Add(() =>
                    {
                        if (isCorrect)
                        {
                            state += 1;
                            boards[0].SetCorrect();
                        }
                        else
                        {
                            boards[0].SetIncorrect();
                        }
                    }).Run();
                })
                .Wait(3f).Add(() =>
                {
                    boards[1] = Instantiate<AnswerBoard>();
                    boards[1].position = new Vector2(100f, 0f);
                    boards[1].anchor = Rect.Anchor.MiddleLeft;
                    boards[1].pivot = Rect.Pivot.MiddleLeft;
                    boards[1].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(1)[0]);

                    // 数値だけにする
                    Regex regex = new Regex(@"[^0-9]");
                    // The cup is checked by digits only: the subject entry and the cup image name
                    // are each reduced to digits and compared, so "icon_cup_4" and an image named
                    // "cup_4" both give "4". Here state rises at once rather than after the
                    // one-second delay used for the other boards.
                    string str = regex.Replace(GameDataPretendIceCream.GetSubjectExclude(1)[0], string.Empty);
                    Cup cup = iceArea.GetComponentInChildren<Cup>();
                    string val = regex.Replace(cup.imageName, string.Empty);
                    if (val.Equals(str))
                    {
                        state += 1;

                        // Blink: cup and cup front alternate fade in and out in 0.1-second steps,
                        // three fades in and two out so they end visible; stars appear one second
                        // later and both return to 0.2 alpha after one more second.
                        cup.sequence.Init("blink").Add(() =>
                        {
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().FadeIn(0.1f, EaseType.linear, LoopType.none);
                            }
                        })
                        .FadeInWithWait(cup, 0.1f, EaseType.linear, LoopType.none)
                        .Add(() =>
                        {
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().FadeOut(0.1f, EaseType.linear, LoopType.none);
                            }
                        })
                        .FadeOutWithWait(cup, 0.1f, EaseType.linear, LoopType.none)
                        .Add(() =>
                        {
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().FadeIn(0.1f, EaseType.linear, LoopType.none);
                            }
                        })
                        .FadeInWithWait(cup, 0.1f, EaseType.linear, LoopType.none)
                        .Add(() =>
                        {
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().FadeOut(0.1f, EaseType.linear, LoopType.none);
                            }
                        })
                        .FadeOutWithWait(cup, 0.1f, EaseType.linear, LoopType.none)
                        .Add(() =>
                        {
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().FadeIn(0.1f, EaseType.linear, LoopType.none);
                            }
                        })
                        .FadeInWithWait(cup, 0.1f, EaseType.linear, LoopType.none)
                        .Wait(1.0f).Add(() =>
                        {
                            cup.Instantiate<ParticleCorrectStars>();
                        })
                        .Wait(1.0f).Add(() =>
                        {
                            cup.alpha = 0.2f;
                            if (Ice.instance.cupIndex != 5)
                            {
                                iceArea.GetComponentInChildren<CupFront>().alpha = 0.2f;
                            }
                        }).Run();

                        sequence.Init("correct").Wait(1.0f).Add(() =>
                         {
                             boards[1].SetCorrect();
                         }).Run();
                    }
                    else
                    {
                        sequence.Init("correct").Wait(1.0f).Add(() =>
                         {
                             boards[1].SetIncorrect();
                         }).Run();
                    }
                })
                .Wait(3f).Add(() =>
                {
                    boards[2] = Instantiate<AnswerBoard>();
                    boards[2].position = new Vector2(100f, 50f);
                    boards[2].anchor = Rect.Anchor.BottomLeft;
                    boards[2].pivot = Rect.Pivot.BottomLeft;
                    // Board 2 is checked like board 0: exact image-name match, effect on every
                    // match, verdict and increment one second later.
                    boards[2].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(2)[0]);

                    bool isCorrect = false;
                    Image[] images;
                    images = iceArea.GetComponentsInChildren<Image>();

                    foreach (Image img in images)
                    {
                        if (img.imageName.Equals(boards[2].answer))
                        {
                            isCorrect = true;
                            img.StartCorrectEffect();
                        }
                    }

                    sequence.Init("correct").Wait(1.0f).Add(() =>
                    {
                        if (isCorrect)
                        {
                            state += 1;
                            boards[2].SetCorrect();
                        }
                        else
                        {
                            boards[2].SetIncorrect();
                        }
                    }).Run();
                })
                .Wait(4f).PlayVoice("Ice/Decoration/Voice_Answer02").WaitForFinishPlayVoice();

            // The final four-second wait outlasts board 2's one-second delayed increment, so state
            // is complete before the closing step passes it on.
            return sc;
        }

        // 不正解の場合
        private SequenceContainer InCorrectSequence(SequenceContainer sc)
        {
            // Incorrect branch: after three seconds the boards appear 0.25 seconds apart with the
            // answers but no checks, then the incorrect title, the all-incorrect effect and two
            // voices, each awaited; state is not changed.
            sc.Wait(3f)
                .Add(() =>
                {
                    boards[0] = Instantiate<AnswerBoard>();
                    boards[0].position = new Vector2(100f, -50f);
                    boards[0].anchor = Rect.Anchor.TopLeft;
                    boards[0].pivot = Rect.Pivot.TopLeft;
                    boards[0].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(0)[0]);
                })
                .Wait(0.25f)
                .Add(() =>
                {
                    boards[1] = Instantiate<AnswerBoard>();
                    boards[1].position = new Vector2(100f, 0f);
                    boards[1].anchor = Rect.Anchor.MiddleLeft;
                    boards[1].pivot = Rect.Pivot.MiddleLeft;
                    boards[1].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(1)[0]);
                })
                .Wait(0.25f)
                .Add(() =>
                {
                    boards[2] = Instantiate<AnswerBoard>();
                    boards[2].position = new Vector2(100f, 50f);
                    boards[2].anchor = Rect.Anchor.BottomLeft;
                    boards[2].pivot = Rect.Pivot.BottomLeft;
                    boards[2].SetAnswer(GameDataPretendIceCream.GetSubjectExclude(2)[0]);
                })
                .Wait(1f)
                .Add(() =>
                {
                    Instantiate<AnswerTitleIncorrect>();
                })
                .Wait(0.1f)
                .PlaySE("Common/CorrectCheck/SE_IncorrectAll")
                .Wait(1.0f)
                .WaitForFinishPlaySE()
                .PlayVoice("Common/CorrectCheck/VO_IncorrectAll_01")
                .Wait(1.0f)
                .WaitForFinishPlayVoice()
                .PlayVoice("Common/CorrectCheck/VO_IncorrectAll_02")
                .Wait(1.0f)
                .WaitForFinishPlayVoice();

            return sc;
        }

        /// <summary>
        /// Entry point for a drop at a screen position; does nothing while no icon is held.
        /// </summary>
        public void SetDecoration(Vector2 position)
        {
            if (selectedIcon != null)
            {
                Vector2 cp = CalcTouchPos(position);
                // Dispatch follows the held icon's kind, not the current phase; the target list
                // only holds the current phase's targets.
                switch (selectedIcon.kind)
                {
                    case Ice.DecorationKind.Flavor:
                        SetDecoFlavor(cp);
                        break;
                    case Ice.DecorationKind.Small:
                        SetDecoSmall(cp);
                        break;
                    case Ice.DecorationKind.Large:
                        SetDecoLarge(cp);
                        break;
                }
            }
        }

        /// <summary>
        /// Snaps the held flavor to the nearest target within 400 units of the drop. Only targets
        /// up to the open one exist, so a drop can fill the open target or replace an earlier
        /// flavor.
        /// </summary>
        private void SetDecoFlavor(Vector2 position)
        {
            float x = 0f;
            float y = 0f;
            float d = 0f;

            float minDist = float.MaxValue;

            float closeLimit = 400f;

            TargetArea targetArea = null;
            int index = 0;

            for (var i = 0; i < targetAreas.Count; i++)
            {
                var area = targetAreas[i];
                x = position.x - area.position.x;
                y = position.y - area.position.y;
                d = Mathf.Sqrt(x * x + y * y);

                // Picks the nearest target closer than 400 units. Example: a drop at (0, 400) with
                // targets at (-130, 380) and (170, 390) gives distances of about 131.5 and 170.3,
                // so the first wins; a drop 400 units or more from all targets hits nothing.
                if (d < closeLimit && d < minDist)
                {
                    minDist = d;
                    targetArea = area;
                    index = i;
                }
            }

            if (targetArea != null)
            {
                Image image;
                // Hitting the open target creates a new image in its slot; hitting an earlier,
                // filled target reuses that slot's image and just renames it.
                if (index == flavorCount)
                {
                    image = iceArea.Instantiate<Image>();
                    decoImageList[index] = image;
                }
                else
                {
                    image = decoImageList[index];
                }
                image.imageName = selectedIcon.imageName;
                // The image starts at the touch point and glides to the target centre in 0.5
                // seconds, and the placement effect plays once it arrives; the tick count gives
                // each drop's sequence its own name.
                image.position = position;
                image.rotation = targetArea.rotation;
                image.sortingOrder = targetArea.sortingOrder;
                sequence
                    .Init("SetDecoFlavor{0}".Sprintf(System.DateTime.Now.Ticks))
                    .MoveToWithWait(image, targetArea.position.x, targetArea.position.y, 0.5f, EaseType.easeOutSine, LoopType.none)
                    .Add(() => { SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Ice/Decoration/SE_PutFlavor", true); })
                    .Run();

                // A praise badge appears whenever the placed image is a subject item, including
                // when it replaces an earlier flavor.
                if (Ice.instance.subjectSelectedList.Contains(image.imageName))
                {
                    Instantiate<PraiseBadge>();
                }

                if (index == flavorCount)
                {
                    // 配置済みのTargetSignの削除
                    if (targetArea.targetSign != null)
                    {
                        // The sign is removed and flavorCount rises only when the open target
                        // still had its sign, so a target is counted once.
                        Destroy(targetArea.targetSign.gameObject);
                        targetArea.targetSign = null;
                        flavorCount++;
                    }

                    // flavorList[0].Count is 5 for every cup. Once five flavors are in, no new
                    // target is made; the praise and guide voices play and buttonNext then
                    // appears.
                    if (flavorCount >= flavorList[0].Count)
                    {
                        sequence
                            .Init("PhaseToSmall")
                            .Wait(0.8f)
                            .PlaySE("Ice/Decoration/SE_PutAll")
                            .Wait(1f)
                            .PlayVoice("Ice/Decoration/Voice_Praise_02")
                            .WaitForFinishPlayVoice()
                            .PlayVoice("Ice/Decoration/Voice_Guide03")
                            .WaitForFinishPlayVoice()
                            .Add(() =>
                            {
                                buttonNext.Show();
                            })
                            .Run();
                    }
                    else
                    {
                        // After the third flavor a praise voice plays before the fourth target is
                        // added.
                        if (flavorCount == 3)
                        {
                            SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("Ice/Decoration/Voice_Praise_01", true);
                        }
                        SetTarget();
                    }
                }
            }
            // The held icon is dropped even on a miss, so the player has to pick an icon again.
            selectedIcon = null;
        }

        /// <summary>
        /// Same nearest-target search as for flavors, but a target counts as empty while it still
        /// has its targetSign; its image lives at slot index + 5.
        /// </summary>
        private void SetDecoSmall(Vector2 position)
        {
            float x = 0f;
            float y = 0f;
            float d = 0f;

            float minDist = float.MaxValue;

            float closeLimit = 400f;

            TargetArea targetArea = null;
            int index = 0;

            for (var i = 0; i < targetAreas.Count; i++)
            {
                var area = targetAreas[i];
                x = position.x - area.position.x;
                y = position.y - area.position.y;
                d = Mathf.Sqrt(x * x + y * y);

                if (d < closeLimit && d < minDist)
                {
                    minDist = d;
                    targetArea = area;
                    index = i;
                }
            }

            if (targetArea != null)
            {
                Image image;
                if (targetArea.targetSign != null)
                {
                    image = iceArea.Instantiate<Image>();
                    decoImageList[index + 5] = image;
                }
                else
                {
                    image = decoImageList[index + 5];
                }
                image.imageName = selectedIcon.imageName;
                image.position = position;
                image.rotation = targetArea.rotation;
                image.sortingOrder = targetArea.sortingOrder;
                sequence
                    .Init("SetDecoSmall{0}".Sprintf(System.DateTime.Now.Ticks))
                    .MoveToWithWait(image, targetArea.position.x, targetArea.position.y, 0.5f, EaseType.easeOutSine, LoopType.none)
                    .Add(() => { SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Ice/Decoration/SE_PutSmall", true); })
                    .Run();
                if(Ice.instance.subjectSelectedList.Contains(image.imageName))
                {
                    Instantiate<PraiseBadge>();
                }

                // 配置済みのTargetSignの削除
                if (targetArea.targetSign != null)
                {
                    Destroy(targetArea.targetSign.gameObject);
                    targetArea.targetSign = null;
                    // Counts down the open small targets: at one left a praise voice plays, at
                    // zero the closing voices play and buttonNext appears.
                    smallCount -= 1;

                    if (smallCount <= 0)
                    {
                        sequence
                            .Init("PhaseToLarge")
                            .Wait(0.8f)
                            .PlaySE("Ice/Decoration/SE_PutAll")
                            .PlayVoice("Ice/Decoration/Voice_Praise_04")
                            .WaitForFinishPlayVoice()
                            .PlayVoice("Ice/Decoration/Voice_Guide03")
                            .WaitForFinishPlayVoice()
                            .Add(() =>
                            {
                                buttonNext.Show();
                            })
                            .Run();
                    }
                    else if (smallCount == 1)
                    {
                        SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("Ice/Decoration/Voice_Praise_03", true);
                    }
                }
            }

            selectedIcon = null;
        }

        /// <summary>
        /// Same search and empty-target rule as SetDecoSmall; the image lives at slot index + 8,
        /// after five flavor and three small slots.
        /// </summary>
        private void SetDecoLarge(Vector2 position)
        {
            float x = 0f;
            float y = 0f;
            float d = 0f;

            float minDist = float.MaxValue;

            float closeLimit = 400f;

            TargetArea targetArea = null;
            int index = 0;

            for (var i = 0; i < targetAreas.Count; i++)
            {
                var area = targetAreas[i];
                x = position.x - area.position.x;
                y = position.y - area.position.y;
                d = Mathf.Sqrt(x * x + y * y);

                if (d < closeLimit && d < minDist)
                {
                    minDist = d;
                    targetArea = area;
                    index = i;
                }
            }

            if (targetArea != null)
            {
                Image image;
                if (targetArea.targetSign != null)
                {
                    image = iceArea.Instantiate<Image>();
                    decoImageList[index + 5 + 3] = image;
                }
                else
                {
                    image = decoImageList[index + 5 + 3];
                }
                image.imageName = selectedIcon.imageName;
                image.position = position;
                image.rotation = targetArea.rotation;
                image.sortingOrder = targetArea.sortingOrder;
                sequence
                    .Init("SetDecoLarge{0}".Sprintf(System.DateTime.Now.Ticks))
                    .MoveToWithWait(image, targetArea.position.x, targetArea.position.y, 0.5f, EaseType.easeOutSine, LoopType.none)
                    .Add(() => { SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Ice/Decoration/SE_PutLarge", true); })
                    .Run();

                if (Ice.instance.subjectSelectedList.Contains(image.imageName))
                {
                    Instantiate<PraiseBadge>();
                }

                // 配置済みのTargetSignの削除
                if (targetArea.targetSign != null)
                {
                    Destroy(targetArea.targetSign.gameObject);
                    targetArea.targetSign = null;
                    // Counts down the open large targets; at zero the closing voices play and
                    // buttonNext appears, leading PhaseToNext into PhaseToFinish.
                    largeCount -= 1;

                    if (largeCount <= 0)
                    {
                        sequence
                            .Init("PhaseToFinish")
                            .Wait(0.8f)
                            .PlaySE("Ice/Decoration/SE_PutAll")
                            .PlayVoice("Ice/Decoration/Voice_Praise_05")
                            .WaitForFinishPlayVoice()
                            .PlayVoice("Ice/Decoration/Voice_Guide03")
                            .WaitForFinishPlayVoice()
                            .Add(() =>
                            {
                                buttonNext.Show();
                            })
                            .Run();
                    }
                }
            }

            selectedIcon = null;
        }

        /// <summary>
        /// Converts a screen point into the coordinates used by the target lists: first into this
        /// container's rect via the 2D camera, then shifted by the ice area's x and by its y minus
        /// half the container height. With the ice area at (300, -100) and a height h, the local
        /// point (300, -100 - h/2) maps to (0, 0).
        /// </summary>
        private Vector2 CalcTouchPos(Vector2 position)
        {
            Vector2 localPoint = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, position, Root.instance.camera2D, out localPoint);
            localPoint -= new Vector2(iceArea.position.x, iceArea.position.y - size.y / 2);

            return localPoint;
        }
        #endregion
    }
}
