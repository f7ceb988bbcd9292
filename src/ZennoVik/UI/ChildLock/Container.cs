/*
 * Child-lock panel that unlocks after the target-colored star is tapped enough times in a row.
 * Prepare registers Escape to hide the panel, then waits for an onUnlock callback and draws the
 * target color. Perform calls onShow and builds the Background and Content. ButtonStar clicks
 * drive correctCount, and its setter calls DidUnlock at the threshold; DidUnlock plays the Unlock
 * sequence, calls onUnlock and hides the Container. Awake registers the static instance that the
 * child elements read.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.UI.ChildLock
{
    public class Container : Assemblies.Core.Container
    {
        /// <summary>
        /// With a value of 3, three correct clicks in a row unlock the panel; a wrong click resets
        /// the count in ButtonStar.
        /// </summary>
        private const int CORRECT_COUNT_THRESHOLD = 3;

        public delegate void OnShowDelegate();
        public delegate void OnUnlockDelegate();
        public delegate void OnHideDelegate();

        /// <summary>
        /// Values start at 1 so that default(StarColor), which is 0, can mark a color that has not
        /// been set.
        /// </summary>
        public enum StarColor
        {
            Pink = 1,
            Blue,
            Yellow,
        }

        public OnShowDelegate onShow;
        public OnUnlockDelegate onUnlock;
        public OnHideDelegate onHide;
        public int correctCount {
            get
            {
                return _correctCount;
            }
            set
            {
                // Checks the threshold on each assignment, so reaching 3 starts DidUnlock.
                _correctCount = value;
                if (CORRECT_COUNT_THRESHOLD <= _correctCount) {
                    DidUnlock();
                }
            }
        }
        public StarColor starColor;
        /// <summary>
        /// Shared static list. After Shuffle, its order decides which color sits in which
        /// ButtonStar slot, because Content creates the buttons in list order.
        /// </summary>
        public static List<StarColor> starColorList = new List<StarColor> {
            StarColor.Pink,
            StarColor.Blue,
            StarColor.Yellow,
        };

        private int _correctCount = 0;
        private static Container _instance = null;

        public static Container instance {
            get {
                return _instance;
            }
        }

        public override void Awake()
        {
            _instance = this;
        }

        public override void Prepare()
        {
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, () => {
                Root.currentRoot.HideContainer<Container>();

                return true;
            });

            base.Prepare();

            onPrepareDelegateList.Add(() => {
                // Waiting here for onUnlock lets DidUnlock call it without a null check.
                if (null == onUnlock) {
                    return false;
                }
                DeterminateStarColor();

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            if (null != onShow) {
                onShow();
            }
            Instantiate<Background>();
            Instantiate<Content>();
        }

        public void DidUnlock()
        {
            sequence
                .InitOrLoad("Unlock")
                .Wait(0.5f)
                .Add(() => {
                    onUnlock();
                })
                .Add(() => {
                    Root.currentRoot.HideContainer<Container>();
                })
                .Run();
        }

        private void DeterminateStarColor()
        {
            // Shuffles the list, which sets the button order, and then draws a random target color
            // from it.
            starColorList.Shuffle();
            starColor = starColorList.GetRandom();
        }
    }
}
