/*
 * Close button of the links panel. A tap runs a sequence named "Close" that hides the web view,
 * slides the container down, waits one second and then asks the current Root to hide the
 * CommonLinks Container.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Libraries;

namespace ZennoVik.UI.CommonLinks
{
    public class ButtonClose : Image, IAssemblySprite
    {
        #region IAssemblySprite

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        #endregion

        #region Commond Links

        void OnPointerDown(PointerEventData eventData)
        {
            // A "Close" sequence left from an earlier tap is stopped at once and removed under
            // that name first, so the InitOrLoad below no longer finds it by that name.
            if(sequence.Exists("Close"))
            {
                sequence.Load("Close", false, -1).StopImmediately();
                sequence.Remove("Close");
            }
            
            sequence.InitOrLoad("Close", false, -1)
                // hide main
                .Add(()=>{
                    Container.instance.main.Hide();
                    // Slides to y -1536 over 0.5 s; the 1 s wait that follows outlasts the slide
                    // before HideContainer runs.
                    Container.instance.MoveToY(-1536f, 0.5f);
                })

                // wait
                .Wait(1f)

                // hide container
                .Add(()=>{
                    Root.currentRoot.HideContainer<Container>();
                })
            .Run();
        }

        #endregion
    }
}
