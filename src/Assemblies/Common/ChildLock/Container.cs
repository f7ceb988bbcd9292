using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UniRx;

namespace Assemblies.Common.ChildLock
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        [Serializable]
        public enum RibbonColor
        {
            UnKnown = -1,
            Yellow,
            Blue,
            Red,
        }

        public delegate void OnShowDelegate();

        public OnShowDelegate onShow;

        public delegate void OnUnlockDelegate();

        public OnUnlockDelegate onUnlock;

        public delegate void OnHideDelegate();

        public OnHideDelegate onHide;

        private const int CORRECT_AMOUNTS_THRESHOLD = 3;
        private const int TAP_AMOUNTS_THRESHOLD = 3;

        public static List<RibbonColor> ribbonColorList = new List<RibbonColor> { RibbonColor.Yellow, RibbonColor.Blue, RibbonColor.Red };
        public RibbonColor ribbonColor;

        private int _correctAmounts = 0;
        public int correctAmounts
        {
            get
            {
                return this._correctAmounts;
            }
            set
            {
                if (this._correctAmounts != value)
                {
                    this._correctAmounts = value;
                }
            }
        }

        private int _tapAmounts = 0;
        public int tapAmounts
        {
            get
            {
                return this._tapAmounts;
            }
            set
            {
                if (this._tapAmounts != value)
                {
                    this._tapAmounts = value;
                    if (TAP_AMOUNTS_THRESHOLD <= this._tapAmounts)
                    {
                        if (CORRECT_AMOUNTS_THRESHOLD <= this._correctAmounts)
                        {
                            this.DidUnlock();
                        }
                        else
                        {
                            this.DidClose();
                        }
                    }
                }
            }
        }

        private static Container _instance = null;

        public static Container instance
        {
            get
            {
                return _instance;
            }
        }

        private Content content;

        public override void Awake()
        {
            base.Awake();

            _instance = this;
        }

        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                if (this.onUnlock == null)
                {
                    return false;
                }

                this.DeterminateRibbonColors();

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());

#if !UNITY_EDITOR
            if (Application.platform == RuntimePlatform.IPhonePlayer)
#endif
            {
                if (this.onShow != null)
                {
                    this.onShow();
                }

                var background = this.Instantiate<Background>();

                this.content = this.Instantiate<Content>();
            }
#if !UNITY_EDITOR
            else
            {
                this.DidUnlock();
            }
#endif
        }

        private void DeterminateRibbonColors()
        {
            Container.ribbonColorList.Shuffle();
            this.ribbonColor = Container.ribbonColorList.GetRandom();
        }

        public void DidUnlock()
        {
            if (this.content != null)
            {
                this.content.Deactivate();
            }

            this.sequence.InitOrLoad("UnlockChildLock")
                .Wait(0.5f)
                .Add(() =>
                {
                    this.OnDestroyAsObservable().Subscribe(_ =>
                    {
                        this.onUnlock();
                    });

                    Root.currentRoot.HideContainer<Container>();
                })
                .Run();
        }

        public void DidClose()
        {
            this.OnDestroyAsObservable().Subscribe(_ =>
            {
                if (this.onHide != null)
                {
                    this.onHide();
                }
            });

            Root.currentRoot.HideContainer<Container>();
        }
    }
}
