/*
 * Makes a UI assembly follow one pointer while it is dragged, with the movement limited on each
 * axis. AddComponentTo attaches the component to the assembly's GameObject and registers five
 * pointer handlers on the assembly. PointerDown records the first pointer id, its world point and
 * the position to rewind to. BeginDrag snaps the object to that point plus positionAdjust. Each
 * Drag then moves the transform by the world-space delta, clamped so the running movedAmount stays
 * inside MovableAmount, and copies the result back into the assembly's position. EndDrag or
 * CancelDrag can optionally rewind. pointerIdList is the shared state that decides which pointer
 * may move the object.
 */
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.Behaviours
{
    /// <summary>
    /// Behaviourを適用したAssemblyがドラッグ操作可能になる
    /// </summary>
    public class Draggable : Base<Draggable>
    {
        #region FIELDS
        /// <summary>
        /// ドラッグの方向
        /// </summary>
        private DragType dragType;
        
        /// <summary>
        /// 移動対象の矩形(親属性がある場合親子共に動く)
        /// </summary>
        private Rect targetComponent;
        
        /// <summary>
        /// DragEnd時ドラッグ開始時の座標に戻す実装
        /// </summary>
        private bool isRewindAtEnd;
        
        /// <summary>
        /// ドラッグがキャンセルされたか
        /// </summary>
        private bool isCancel;
        
        /// <summary>
        /// ドラッグの移動処理前に呼び出す falseを返すと移動しない
        /// </summary>
        public BeforeOnDrag beforeOnDrag;
        
        /// <summary>
        /// ドラッグの移動処理後に呼び出す
        /// </summary>
        public AfterOnDrag afterOnDrag;
        
        /// <summary>
        /// ドラッグの移動可能範囲
        /// </summary>
        private MovableAmount _movableAmount;
        
        /// <summary>
        /// 対象物に対するPointerEventが来たIdが記録される
        /// </summary>
        private IList<int> pointerIdList = new List<int>();
        
        /// <summary>
        /// ドラッグ開始前座標 
        /// </summary>
        private Vector3 firstPosition = Vector3.zero;
        
        /// <summary>
        /// ドラッグした位置
        /// </summary>
        private Vector3 currentDragPoint = Vector3.zero;
        
        /// <summary>
        /// currentDragPoint遷移前の座標
        /// </summary>
        private Vector3 lastDragPoint = Vector3.zero;

        /// <summary>
        /// ドラッグしたタッチ位置からのドラッグ座標補正
        /// </summary>
        private Vector3 _positionAdjust = Vector3.zero;
        
        /// <summary>
        /// ドラッグ中に移動した量
        /// </summary>
        private Vector2 movedAmount = Vector2.zero;
        #endregion FIELDS

        #region PROPERTIES
        /// <summary>
        /// Write-only offset that OnBeginDrag adds to the world point of the press. With the
        /// default zero, the object's pivot lands right under the pointer.
        /// </summary>
        public Vector3 positionAdjust
        {
            set { _positionAdjust = value; }
        }

        /// <summary>
        /// New bounds are compared in OnDrag against the movedAmount already gathered, so a value
        /// set mid-drag applies from the next Drag event. Build it with the MovableAmount
        /// constructor so that left and down get their negative sign.
        /// </summary>
        public MovableAmount movableAmount
        {
            get { return _movableAmount; }
            set { _movableAmount = value; }
        }
        #endregion PROPERTIES

        /// <summary>
        /// 指定したゲームオブジェクトにDraggable.Behaviourを付加する
        /// </summary>
        public static Draggable AddComponentTo(Rect assembly, DragType dragType = DragType.Both, bool isRewindAtEnd = false,
            BeforeOnDrag beforeOnDrag = null, AfterOnDrag afterOnDrag = null)
        {
            // The component sits on the assembly's own GameObject, so the transform that OnDrag
            // moves is that object's transform.
            var component = assembly.gameObject.AddComponent<Draggable>();
            component.assembly = assembly;
            component.targetComponent = assembly;
            component.dragType = dragType;
            component.isRewindAtEnd = isRewindAtEnd;
            component.beforeOnDrag = beforeOnDrag;
            component.afterOnDrag = afterOnDrag;

            //移動量を無限にする
            component._movableAmount = new MovableAmount(MovableAmount.UNLIMITED, MovableAmount.UNLIMITED, MovableAmount.UNLIMITED, MovableAmount.UNLIMITED);
            
            // The five handlers share pointerIdList and the drag points, and they expect the usual
            // order: PointerDown, then BeginDrag, then Drag events, then EndDrag, or PointerUp
            // alone for a tap.
            component.targetComponent.AddEventHandler(EventTriggerType.PointerDown, component.OnPointerDown);
            component.targetComponent.AddEventHandler(EventTriggerType.PointerUp, component.OnPointerUp);
            component.targetComponent.AddEventHandler(EventTriggerType.Drag, component.OnDrag);
            component.targetComponent.AddEventHandler(EventTriggerType.BeginDrag, component.OnBeginDrag);
            component.targetComponent.AddEventHandler(EventTriggerType.EndDrag, component.OnEndDrag);

            return component;
        }
        
        /// <summary>
        /// OnPointerDownイベントハンドラ
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            //リストが空の場合は、最初に来たIDをリストにaddする
            if (pointerIdList.Count == 0)
            {
                // Only the first pointer to press is tracked; later fingers are ignored until this
                // one is released, ends the drag or EndDrag clears the list.
                pointerIdList.Add(eventData.pointerId);

                // This world point is the reference both for the BeginDrag snap and for the delta
                // of the first OnDrag.
                lastDragPoint = Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position);
                // Saved so that EndDrag can put the assembly back here when isRewindAtEnd is set.
                firstPosition = targetComponent.position;
                // A fresh press clears an earlier cancel, so a cancelled gesture does not block
                // the next one.
                isCancel = false;
            }
        }

        /// <summary>
        /// OnPointerUpイベントハンドラ（ドラッグせずに離した場合）
        /// </summary>
        private void OnPointerUp(PointerEventData eventData)
        {
            // When a drag took place, the pointer is released in OnEndDrag instead, so only taps
            // free the id here.
            if (!eventData.dragging)
            {
                pointerIdList.Remove(eventData.pointerId);
            }
        }
        
        /// <summary>
        /// OnBeginDragイベントハンドラ
        /// </summary>
        private void OnBeginDrag(PointerEventData eventData)
        {
            // While inactive there is no snap, but the pointer pressed earlier stays tracked.
            if (!_isActive)
            {
                return;
            }
            
            //リストにIDが格納されていて、OnPointerDownに来たIDであるか
            if (pointerIdList.Count == 1 && pointerIdList[0] == eventData.pointerId)
            {
                //タッチ位置に対象物を持っていく（タッチした座標(タッチ点)-->対象物の中心(anchoredPosition)）
                targetComponent.transform.position = lastDragPoint + _positionAdjust;
                // transform was moved directly, so the assembly's position is refreshed from the
                // RectTransform's anchoredPosition.
                targetComponent.position = targetComponent.rect.anchoredPosition;
            }
        }
        
        /// <summary>
        /// OnDragイベントハンドラ
        /// </summary>
        private void OnDrag(PointerEventData eventData)
        {
            // While inactive, Drag events neither move the object nor call afterOnDrag.
            if (!_isActive)
            {
                return;
            }
            
            // After CancelDrag, the rest of the gesture is ignored until OnEndDrag or a new press
            // resets isCancel.
            if(isCancel) return;
            // If beforeOnDrag returns false, this event is skipped, both the movement and
            // afterOnDrag.
            if (beforeOnDrag != null && !beforeOnDrag()) return;
            
            //リストに複数のIDがあるとき
            if (pointerIdList.Count == 1 && pointerIdList[0] != eventData.pointerId)
            {
                //リストから、OnPointerDownに来たID以外を削除
                pointerIdList.Remove(eventData.pointerId);
            }
            //リストにIDが格納されていて、OnPointerDownに来たIDであるか
            if (pointerIdList.Count == 1 && pointerIdList[0] == eventData.pointerId)
            {
                //ドラッグ位置を取得
                currentDragPoint = Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position);


                //移動処理
                if (lastDragPoint != Vector3.zero && currentDragPoint != lastDragPoint)
                {
                    // Nothing moves when the pointer has not moved in world space, or while
                    // lastDragPoint equals Vector3.zero. Each case adds this event's delta to
                    // movedAmount and checks it against the bounds, and any overshoot is dropped.
                    // Example: movedAmount.x 0, left -10 and a delta of -15 move the object by -10
                    // and set movedAmount.x to -10.
                    switch (dragType)
                    {
                        //横方向限定
                        case DragType.Horizontal:
                            //上限を超えたとき(上限値を越えた位置は切り捨ての上で、上限まで移動させる)
                            if (movedAmount.x + (currentDragPoint.x - lastDragPoint.x) < this.movableAmount.left)
                            {
                                // 上限まで移動させる
                                transform.position = new Vector3(transform.position.x + (this.movableAmount.left - movedAmount.x), transform.position.y, transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = this.movableAmount.left;
                            } 
                            //下限を超えたとき(下限値を越えた位置は切り捨ての上で、下限まで移動させる)
                            else if (movedAmount.x + (currentDragPoint.x - lastDragPoint.x) > this.movableAmount.right)
                            {
                                // 下限まで移動させる
                                transform.position = new Vector3(transform.position.x + (this.movableAmount.right - movedAmount.x), transform.position.y, transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = this.movableAmount.right;
                            }
                            else
                            {
                                // Inside the bounds, the object follows the raw pointer delta.
                                transform.position = new Vector3(transform.position.x + (currentDragPoint.x - lastDragPoint.x), transform.position.y, transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = movedAmount.x + (currentDragPoint.x - lastDragPoint.x);
                            }
                            // lastDragPoint still advances after a clamp, so pulling back by +5 on
                            // the next event moves the object +5 at once.
                            break;
                        //縦方向限定
                        case DragType.Vertical:
                            //上限を超えたとき(上限値を越えた位置は切り捨ての上で、上限まで移動させる)
                            if (movedAmount.y + (currentDragPoint.y - lastDragPoint.y) < this.movableAmount.down)
                            {
                                // 上限まで移動させる
                                transform.position = new Vector3(transform.position.x, transform.position.y + (this.movableAmount.down - movedAmount.y), transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = this.movableAmount.down;
                            }
                            //下限を超えたとき(下限値を越えた位置は切り捨ての上で、下限まで移動させる)
                            else if (movedAmount.y + (currentDragPoint.y - lastDragPoint.y) > this.movableAmount.up)
                            {
                                // 下限まで移動させる
                                transform.position = new Vector3(transform.position.x, transform.position.y + (this.movableAmount.up - movedAmount.y), transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = this.movableAmount.up;
                            }
                            else
                            {
                                // Same as the horizontal case but on y, with down as the negative
                                // bound and up as the positive bound.
                                transform.position = new Vector3(transform.position.x, transform.position.y + (currentDragPoint.y - lastDragPoint.y), transform.position.z);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = movedAmount.y + (currentDragPoint.y - lastDragPoint.y);
                            }
                            break;
                        //横及び縦方向
                        case DragType.Both:
                            // Both axes are clamped on their own into this vector and then written
                            // in one assignment, which keeps z.
                            Vector2 afterMovedPosition = new Vector2();
                            // Example: movedAmount.x 8, right 10 and a delta of +5 give 13 > 10,
                            // so x moves by 2 and movedAmount.x becomes 10.
                            if (movedAmount.x + (currentDragPoint.x - lastDragPoint.x) < movableAmount.left)
                            {
                                // 上限まで移動させる
                                afterMovedPosition.x = transform.position.x + (movableAmount.left - movedAmount.x);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = movableAmount.left;
                            }
                            else if(movedAmount.x + (currentDragPoint.x - lastDragPoint.x) > movableAmount.right)
                            {
                                // 下限まで移動させる
                                afterMovedPosition.x = transform.position.x + (movableAmount.right - movedAmount.x);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = movableAmount.right;

                            }
                            else
                            {
                                afterMovedPosition.x = transform.position.x + (currentDragPoint.x - lastDragPoint.x);

                                // ドラッグ中の移動量を更新
                                movedAmount.x = movedAmount.x + (currentDragPoint.x - lastDragPoint.x);
                            }

                            // y is checked against down, which is stored negative, and up, which
                            // is stored positive, just as in the Vertical case.
                            if (movedAmount.y + (currentDragPoint.y - lastDragPoint.y) < movableAmount.down)
                            {
                                // 上限まで移動させる
                                afterMovedPosition.y = transform.position.y + (movableAmount.down - movedAmount.y);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = movableAmount.down;
                            }
                            else if (movedAmount.y + (currentDragPoint.y - lastDragPoint.y) > movableAmount.up)
                            {
                                // 下限まで移動させる
                                afterMovedPosition.y = transform.position.y + (movableAmount.up - movedAmount.y);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = movableAmount.up;
                            }
                            else
                            {
                                afterMovedPosition.y = transform.position.y + (currentDragPoint.y - lastDragPoint.y);

                                // ドラッグ中の移動量を更新
                                movedAmount.y = movedAmount.y + (currentDragPoint.y - lastDragPoint.y);
                            }

                            // 移動値を更新
                            transform.position = new Vector3(afterMovedPosition.x, afterMovedPosition.y, transform.position.z);
                            break;
                    }

                    // Runs after any of the cases, so the assembly's position matches the moved
                    // transform.
                    this.targetComponent.position = targetComponent.rect.anchoredPosition;
                }
                //ドラッグ位置を更新
                lastDragPoint = currentDragPoint;
            }
            // afterOnDrag also runs when the event came from an untracked pointer or the movement
            // was skipped. Only the early returns above keep it from running.
            if (afterOnDrag != null) afterOnDrag();
        }
        
        /// <summary>
        /// OnEndDragイベントハンドラ
        /// </summary>
        private void OnEndDrag(PointerEventData eventData)
        {
            // The id is freed and isCancel cleared before the active check, so a drag that ends
            // while inactive still releases the pointer.
            pointerIdList.Remove(eventData.pointerId);
            isCancel = false;
            
            if (!_isActive) 
            {
                return;
            }
            
            // By now this pointer's id has already been removed from the list.
            EndDrag();
        }

        /// <summary>
        /// ドラッグキャンセル（ドラッグ状態ならUpへ）
        /// </summary>
        public void CancelDrag()
        {
            // Does something only while a pointer is tracked, that is between a press and its
            // release. Otherwise it does nothing.
            if (pointerIdList.Count > 0)
            {
                // Set before EndDrag, so later Drag events of this gesture are ignored, with or
                // without a rewind.
                isCancel = true;
                EndDrag();
            }
        }
        
        /// <summary>
        /// Acts only when isRewindAtEnd is set. Without rewind, movedAmount keeps adding up over
        /// later drags.
        /// </summary>
        private void EndDrag()
        {
            // Without rewind, movedAmount and pointerIdList are not reset here; the list is
            // emptied by OnPointerUp (a tap) or OnEndDrag's Remove, and movedAmount keeps adding
            // up over later drags.
            if (isRewindAtEnd)
            {
                //ドラッグ開始時の位置に戻す
                targetComponent.position = firstPosition;
                
                //リセット
                movedAmount = Vector2.zero;
                // A new list drops the tracked pointer, so the next press is accepted at once.
                pointerIdList = new List<int>();
            }
        }

        /// <summary>
        /// アプリ一時停止時にドラッグをキャンセルする
        /// </summary>
        public void OnApplicationPause(bool isPause)
        {
            // Unity calls this on both pause and resume, since isPause is not checked. When no
            // pointer is tracked, CancelDrag does nothing.
            CancelDrag();
        }

        /// <summary>
        /// Return false to stop the movement for one Drag event.
        /// </summary>
        public delegate bool BeforeOnDrag();
        public delegate void AfterOnDrag();
        
        /// <summary>
        /// ドラッグの方向
        /// </summary>
        public enum DragType
        {
            /// <summary>
            /// Chooses which case of the switch in OnDrag runs, and so which axes may move.
            /// </summary>
            Vertical,
            Horizontal,
            Both,
        }
        /// <summary>
        /// Signed limits on movedAmount, measured from where the drag started: left and down are
        /// stored as negatives, up and right as positives.
        /// </summary>
        public struct MovableAmount
        {
            /// <summary>
            /// Used on every side when no limits are set, so the clamp branches are practically
            /// never taken.
            /// </summary>
            public const float UNLIMITED = float.MaxValue;
            
            /// <summary>
            /// -x
            /// </summary>
            public float left;
            
            /// <summary>
            /// +y
            /// </summary>
            public float up;
            
            /// <summary>
            /// +x
            /// </summary>
            public float right;
            
            /// <summary>
            /// -y
            /// </summary>
            public float down;

            /// <summary>
            /// Takes all four as positive distances, in the order left, up, right, down. Example:
            /// new MovableAmount(10, 20, 30, 40) stores left -10, up 20, right 30 and down -40.
            /// </summary>
            public MovableAmount(float left, float up, float right, float down)
            {
                this.left = -1 * left;
                this.up = up;
                this.right = right;
                this.down = -1 * down;
            }
        }
    }
}
