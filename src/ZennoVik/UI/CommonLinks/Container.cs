/*
 * Container of the links panel. Perform builds Main, a background, the header and the close
 * button, waits, slides to y 0, waits again and then shows the web view through Main. The Escape
 * handler registered in Prepare and ButtonClose undo this: they slide to y -1536 and then ask Root
 * to hide the container. Children reach this object through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.CommonLinks
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        #region Properties

        /// <summary>
        /// Set in Perform's first step; ButtonClose calls main.Hide through it before the container
        /// goes.
        /// </summary>
        public Main main;

        #endregion

        #region Instance

        private static Container _instance;

        public static Container instance {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region UnityMessage

        public override void Awake()
        {
            // The most recently awoken Container becomes the instance; until one has awoken it is
            // null.
            _instance = this;
        }

        #endregion

        #region Assembly

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, () =>
                {
                    // Escape slides down over 0.25 s, then waits 0.5 s so the slide has ended
                    // before the container is hidden; the handler returns true.
                    sequence.InitOrLoad("Hide", false, -1)
                    .Add(()=>{
                        MoveToY(-1536f, 0.25f);
                    })
                    .Wait(0.5f)
                    .Add(()=>{
                        Root.currentRoot.HideContainer<Container>();
                    })
                    .Run();
                    return true;
                });
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            sequence.InitOrLoad("Init", false, -1)
            .Add(()=>{
                // common links
                main = Instantiate<Main>();
                // background
                Instantiate<Background>();
                Instantiate<Header>();
                // button close
                Instantiate<ButtonClose>();
            })
            .Wait(0.5f)
            .Add(()=>{
                MoveToY(0f, 0.5f);
            })
            .Wait(1f)

            // show links webview
            .Add(()=>{
                main.Show();
            })
            .Run();
        }

        #endregion
    }
}
