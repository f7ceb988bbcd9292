/*
 * Passes pointer and drag events that reach this object on to the other objects under the same
 * pointer. Each interface method calls Doing with its own flag. Doing checks that the component is
 * active, the event is unused and the flag is enabled. It then raycasts everything under the
 * pointer and calls the matching handler on each MonoBehaviour of the other hit objects, reporting
 * each call to onPenetrate. isPenetrated is set during a pass, so that a Penetratable already
 * forwarding is not forwarded into again. isFirstHitOnly stops the pass after the first hit object
 * that had a matching handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZennoVik.Behaviours
{
    /// <summary>
    /// イベントを透過可能になる
    /// </summary>
    public class Penetratable : Base<Penetratable>, 
        IPointerEnterHandler, IPointerExitHandler, 
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, 
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// 透過するインターフェイスの種類を指定する
        /// </summary>
        public enum PenetrateFlags
        {
            /// <summary>
            /// The bitwise OR of the eight flags below, each on its own hex digit. Combine flags
            /// with | to forward only some events.
            /// </summary>
            ALL = 0x11111111,
            
            //==============
            //マウスイベント系
            PointerEnter = 0x00000001,
            PointerExit = 0x00000010,
            PointerDown = 0x00000100,
            PointerUp = 0x00001000,
            PointerClick = 0x00010000,
            
            //==============
            //ドラッグイベント系
            BeginDrag = 0x00100000,
            Drag = 0x01000000,
            EndDrag = 0x10000000,
        }

        /// <summary>
        /// Receives the component that got the forwarded event, the event itself and which kind of
        /// event it was.
        /// </summary>
        public delegate void OnPenetrate(Component target, PointerEventData eventData, PenetrateFlags penetratedFlag);
        
        /// <summary>
        /// The mask Doing tests: an event is forwarded only if its flag bit is set here.
        /// </summary>
        private PenetrateFlags flag;
        private OnPenetrate onPenetrate;
        /// <summary>
        /// True stops after the first hit object that handled the event; false forwards to every
        /// hit object.
        /// </summary>
        private bool isFirstHitOnly = true;

        /// <summary>
        /// 連続受信制御フラグ 透過処理中はtrueになり、透過先からの再透過を防ぐ
        /// </summary>
        private bool isPenetrated;
        

        /// <summary>
        /// 指定したゲームオブジェクトにBehaviourを付加する
        /// </summary>
        public static Penetratable AddComponentTo(ZennoVik.Assemblies.Core.Base assembly, 
            PenetrateFlags flag = PenetrateFlags.ALL, OnPenetrate onPenetrate = null, bool isFirstHitOnly = true)
        {
            // Defaults forward all eight event types and stop at the first object that handles
            // one.
            var component = assembly.gameObject.AddComponent<Penetratable>();
            component.assembly = assembly;
            component.flag = flag;
            component.onPenetrate = onPenetrate;
            component.isFirstHitOnly = isFirstHitOnly;

            return component;
        }
        
        /// <summary>
        /// 重複送信を防ぎながら送信するメソッド
        /// </summary>
        private void Doing(PointerEventData eventData, PenetrateFlags penetratedFlag)
        {
            // While inactive, nothing is forwarded.
            if (!_isActive)
            {
                return;
            }
            
            //イベント済みのものは除外する
            //処理対象フラグでないものは除外する
            if (eventData.used || (flag & penetratedFlag) != penetratedFlag)
            {
                // Reached when the event is already used or its bit is missing from flag. Example:
                // with flag PointerDown | PointerUp (0x1100), a Drag event gives 0x1100 &
                // 0x01000000 = 0 and stops here.
                return;
            }

            //Doingの実施フラグ
            var isDoing = false;
            
            
            //現在のイベント中のオブジェクトを取得
            var sendedObjects = new List<RaycastResult>();
            // Collects every object under the pointer, in the order RaycastAll returns them.
            EventSystem.current.RaycastAll(eventData, sendedObjects);

            //有効化されたゲームオブジェクトに付加されたHandlerに対しての制御
            if (!isPenetrated && sendedObjects.Count > 0)
            {
                // Set before any handler runs, so a nested call into this component's Doing during
                // the loop skips forwarding.
                isPenetrated = true;
                foreach (var sendedObject in sendedObjects)
                {
                    // This object is skipped so its own handlers are not called a second time.
                    if (sendedObject.gameObject != base.gameObject)
                    {
                        // isDoing is set only for a component that has the matching handler
                        // interface, so a "first hit" is an object that handled the event.
                        if (isDoing && isFirstHitOnly)
                        {
                            break;
                        }

                        // Every MonoBehaviour on the hit object is checked, so several handlers on
                        // one object can all receive the event.
                        var components = sendedObject.gameObject.GetComponents<MonoBehaviour>();
                        foreach (var component in components)
                        {
                            // パススルー付きのコンポーネントを保持していたら取得
                            // パススルー付き判定のGameObjectがパススルー処理を受けていた場合、さらなるパススルー処理を行わない
                            if (component.gameObject.HasComponent<Penetratable>()
                                && component.gameObject.GetComponent<Penetratable>().isPenetrated)
                            {
                                // The check is on the GameObject, so all components of an object
                                // whose Penetratable is mid-forwarding are skipped, not only the
                                // Penetratable.
                                continue;
                            }
                            
                            //パススルー判定処理させる
                            isDoing |= (penetratedFlag == PenetrateFlags.PointerEnter && component is IPointerEnterHandler)
                                || (penetratedFlag == PenetrateFlags.PointerExit && component is IPointerExitHandler)
                                || (penetratedFlag == PenetrateFlags.PointerDown && component is IPointerDownHandler)
                                || (penetratedFlag == PenetrateFlags.PointerUp && component is IPointerUpHandler)
                                || (penetratedFlag == PenetrateFlags.PointerClick && component is IPointerClickHandler)
                                || (penetratedFlag == PenetrateFlags.BeginDrag && component is IBeginDragHandler)
                                || (penetratedFlag == PenetrateFlags.Drag && component is IDragHandler)
                                || (penetratedFlag == PenetrateFlags.EndDrag && component is IEndDragHandler);
                            // The is-checks above test the same interface as the reflection test
                            // below, so isDoing turns true exactly when a handler is called here.
                            switch (penetratedFlag)
                            {
                                case PenetrateFlags.PointerEnter:
                                    // GetInterface with the full interface name is non-null when
                                    // the component's type implements it. onPenetrate is told only
                                    // after the handler has returned.
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IPointerEnterHandler") != null)
                                    {
                                        (component as IPointerEnterHandler).OnPointerEnter(eventData);

                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.PointerEnter);
                                    }

                                    break;
                                case PenetrateFlags.PointerExit:
                                    //UnityEngine.EventSystems.IPointerExitHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IPointerExitHandler") != null)
                                    {
                                        (component as IPointerExitHandler).OnPointerExit(eventData);

                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.PointerExit);
                                    }

                                    break;
                                case PenetrateFlags.PointerDown:
                                    //UnityEngine.EventSystems.IPointerDownHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IPointerDownHandler") != null)
                                    {
                                        (component as IPointerDownHandler).OnPointerDown(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.PointerDown);
                                    }

                                    break;
                                case PenetrateFlags.PointerUp:
                                    //UnityEngine.EventSystems.IPointerUpHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IPointerUpHandler") != null)
                                    {
                                        (component as IPointerUpHandler).OnPointerUp(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.PointerUp);
                                    }

                                    break;
                                case PenetrateFlags.PointerClick:
                                    //UnityEngine.EventSystems.IPointerClickHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IPointerClickHandler") != null)
                                    {
                                        (component as IPointerClickHandler).OnPointerClick(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.PointerClick);
                                    }

                                    break;
                                case PenetrateFlags.BeginDrag:
                                    //UnityEngine.EventSystems.IBeginDragHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IBeginDragHandler") != null)
                                    {
                                        (component as IBeginDragHandler).OnBeginDrag(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.BeginDrag);
                                    }

                                    break;
                                case PenetrateFlags.Drag:
                                    //UnityEngine.EventSystems.IDragHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IDragHandler") != null)
                                    {
                                        (component as IDragHandler).OnDrag(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.Drag);
                                    }

                                    break;
                                case PenetrateFlags.EndDrag:
                                    //UnityEngine.EventSystems.IEndDragHandlerインターフェイス
                                    if (component.GetType().GetInterface("UnityEngine.EventSystems.IEndDragHandler") !=
                                        null)
                                    {
                                        (component as IEndDragHandler).OnEndDrag(eventData);
                                        
                                        if (onPenetrate != null)
                                            onPenetrate(component, eventData, PenetrateFlags.EndDrag);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            // Cleared at the end of every pass that got past the early returns, whether or not
            // anything was forwarded.
            isPenetrated = false;
        }


        /// <summary>
        /// UnityEngine.EventSystems.IPointerEnterHandler
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // This component implements all eight interfaces whatever flag holds; each method only
            // routes to Doing with its own flag, and the flag mask decides what is forwarded.
            Doing(eventData, PenetrateFlags.PointerEnter);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerExitHandler
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.PointerExit);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerDownHandler
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.PointerDown);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerUpHandler
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.PointerUp);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerClickHandler
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.PointerClick);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IBeginDragHandler
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.BeginDrag);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IDragHandler
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            Doing(eventData, PenetrateFlags.Drag);
        }

        /// <summary>
        /// UnityEngine.EventSystems.IEndDragHandler
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            // EndDrag is routed like the others, so objects below also see the drag finish when
            // the EndDrag bit is set.
            Doing(eventData, PenetrateFlags.EndDrag);
        }
    }
}
