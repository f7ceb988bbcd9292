/*
 * Cream colour choice that can be dragged. Its image is chosen from creamColor during prepare, and
 * Perform adds a Draggable component. A press records it as the container's selected icon. Ending
 * a drag asks the container to confirm the cream and then clears the selection, so a cream is
 * applied only when a drag ends.
 */
using UnityEngine.EventSystems;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Cake.RubCream 
{
    public class CreamIcon : Image, IAssemblySprite
    {
        /// 指定クリームの色
        public Models.Cake.Enumerates.CreamColor creamColor;

        /// <summary>
        /// ドラッグによる移動のコンポーネント
        /// </summary>
        Draggable draggable;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate {
                // The image name is built from the enum value; for example, value 3 gives
                // icon_cream_03.
                imageName = "icon_cream_0{0}".Sprintf((int)creamColor);
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            draggable = Draggable.AddComponentTo(this, Draggable.DragType.Both);
            draggable.isActive = true;
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
            AddEventHandler(EventTriggerType.EndDrag, OnEndDrag);
        }

        void OnPointerDown(PointerEventData eventData)
        {
            Container.instance.selectedCreamIcon = this;
        }

        /// <summary>
        /// ドラッグが終了します.
        /// </summary>
        void OnEndDrag(PointerEventData eventData)
        {
            Container.instance.ConfirmCream();
            // Cleared after ConfirmCream, which needs it set, so each drag confirms the cream at
            // most once.
            Container.instance.selectedCreamIcon = null;
        }
    }
}
