/*
 * A drag, flick and page-snap controller for one image element, driven by the pointer events of
 * the Unity event system. OnBeginDrag records where the gesture starts, and OnDrag moves the
 * element by each world-space pointer delta, optionally clamped to a LimitRect. When the last
 * finger lifts, OnEndDrag runs in a fixed order: flick detection, then a bounce back inside the
 * limits, then either a snap to a neighbouring page or an inertia tween, and it reports each
 * outcome through the optional callbacks. MovePage and MoveBy drive the same element from code
 * with named tween sequences. The _isMoving and firstPosition fields are shared by all of these
 * paths.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Tweens;
using Core = ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;

namespace ZennoVik.Behaviours {
	/// <summary>
	/// 要素をスクロールさせる振る舞い。
	/// </summary>
	public class Scroller : Behaviours.Base<Scroller>, IBeginDragHandler, IDragHandler, IEndDragHandler {

		/// <summary>
		/// フリック判定開始とみなす距離のしきい値。
		/// </summary>
		private const float FLICK_DISTANSE_THRESHOLD = 2f;

		/// <summary>
		/// フリック判定開始とみなす経過時間のしきい値。
		/// </summary>
		private const float FLICK_TIME_THRESHOLD = 0.1f;

		/// <summary>
		/// 慣性スクロールの速度調整係数。
		/// </summary>
		private const float SMOOTH_SCROLL_ADJUST = 100f;

		/// <summary>
		/// 対象。
		/// </summary>
		private ZennoVik.Assemblies.Core.Image targetComponent = null;

		/// <summary>
		/// スクロール可能な矩形値。
		/// </summary>
		private LimitRect _limitRect = default(LimitRect);
		/// <summary>
		/// Stores the value as given. Only the LimitRect constructor negates right, so a struct
		/// built field by field must already hold right as the lowest allowed x.
		/// </summary>
		public LimitRect limitRect {
			set {
				this._limitRect = value;
			}
		}

		/// <summary>
		/// スクロール種別。
		/// </summary>
		private ScrollType scrollType = ScrollType.Both;

		/// <summary>
		/// デフォルト位置。
		/// </summary>
		private Vector2 defaultPosition = Vector2.zero;

		/// <summary>
		/// 基本のイージングの種類。
		/// </summary>
		private EaseType easeType;

		/// <summary>
		/// 指定ページへ移動する時に、きっかり移動せずに多く移動してしまう場合は、アジャスト用。
		/// </summary>
		private float pageScale;

		/// <summary>
		/// 大雑把にしか移動できないときに、移動するしきい値調整用。
		/// </summary>
		private float movePageAdjust;

		/// <summary>
		/// 画面のグリッドレンダリングにこける場合はtrue。
		/// </summary>
		private bool movePageByFlick = false;

		/// <summary>
		/// フリックしたものとみなす距離のしきい値。
		/// </summary>
		private float flickDistanceThreshould;

		/// <summary>
		/// 要素がスクロールされた際に呼ばれる処理。
		/// </summary>
		private OnScroll onScroll = null;

		/// <summary>
		/// 要素がフリックされた際に呼ばれる処理。
		/// </summary>
		private OnFlick onFlick = null;

		/// <summary>
		/// もしかしたらページを移動したかもしれない時に呼ばれる処理。
		/// </summary>
		private OnMovePage onMovePage = null;

		/// <summary>
		/// 要素がスクロールされる時に呼ばれる処理。
		/// </summary>
		private OnBeginScroll onBeginScroll = null;

		/// <summary>
		/// 要素がスクロールされてた終端に達する時に呼ばれる処理。
		/// </summary>
		private OnEndScrollBegin onEndScrollBegin = null;

		/// <summary>
		/// 要素がスクロールされてた終端から戻される時に呼ばれる処理。
		/// </summary>
		private OnEndScroll onEndScroll = null;

		/// <summary>
		/// 現在所得点。
		/// </summary>
		private IDictionary<int, Vector3> currentDragPoint = new Dictionary<int, Vector3>();

		/// <summary>
		/// 前回取得点。
		/// </summary>
		private IDictionary<int, Vector3> lastDragPoint = new Dictionary<int, Vector3>();

		/// <summary>
		/// 最初の位置。
		/// </summary>
		private Vector3 firstPosition = Vector3.zero;

		/// <summary>
		/// 前回の時刻。
		/// </summary>
		private float lastTouch = -1f;

		/// <summary>
		/// ドラッグ間隔から求めた慣性スクロールの時間。
		/// </summary>
		private float dragDeltaTime = 0f;

		/// <summary>
		/// 想定位置への移動中判定フラグ。
		/// </summary>
		private bool _isMoving = false;
		/// <summary>
		/// True from the first delegate to the last delegate of a sequence built by OnEndDrag,
		/// MovePage or MoveBy. While it is true, OnBeginDrag leaves firstPosition as the settle
		/// target recorded by that sequence.
		/// </summary>
		public bool isMoving {
			get {
				return _isMoving;
			}
		}

		/// <summary>
		/// 指を押している数。
		/// </summary>
		private int fingerCount = 0;

		/// <summary>
		/// スクロールを行った際に呼ばれる処理の型。
		/// </summary>
		public delegate void OnScroll(ScrollType scrollType, float ratio);

		/// <summary>
		/// フリックされた際に呼ばれる処理の型。
		/// </summary>
		/// <param name="direction">方向</param>
		/// <returns>処理出来た場合はtrue</returns>
		public delegate bool OnFlick(Vector2 direction);

		/// <summary>
		/// 画面のグリッドレンダリングにこける場合だった際にページを移動した際に呼ばれる処理の型。
		/// </summary>
		/// <param name="moveAmount">移動量、左にあるならマイナス、右にあるならプラス</param>
		public delegate void OnMovePage(int moveAmount);

		/// <summary>
		/// スクロールを開始した際に継続して呼ばれる処理の型。
		/// </summary>
		public delegate void OnBeginScroll();

		/// <summary>
		/// スクロールを終了した際に継続して呼ばれる処理の型。
		/// </summary>
		public delegate void OnEndScroll();

		/// <summary>
		/// スクロールを終端に達した際に継続して呼ばれる処理の型。
		/// </summary>
		public delegate void OnEndScrollBegin();

		/// <summary>
		/// 限界矩形
		/// </summary>
		/// <remarks>
		/// 反時計回りに指定してください。
		/// </remarks>
		public struct LimitRect {

			/// <summary>
			/// 左側マージン。
			/// </summary>
			public float left;

			/// <summary>
			/// 上部マージン。
			/// </summary>
			public float top;
			
			/// <summary>
			/// 右側マージン。
			/// </summary>
			public float right;
			
			/// <summary>
			/// 下部マージン。
			/// </summary>
			public float bottom;

			/// <summary>
			/// 限界を超えて移動して良い場合はtrue.
			/// </summary>
			public bool canOverRun;

			/// <summary>
			/// 限界矩形を初期化する
			/// </summary>
			public LimitRect(float left, float top, float right, float bottom, bool canOverRun = true) {
				this.left = left;
				this.top = top;
				// Right is passed as a positive margin and stored as the lowest x the position may
				// reach. Left and top are the highest x and y, and bottom is the lowest y. For
				// example, LimitRect(0, 500, 800, 0) allows x from -800 to 0 and y from 0 to 500.
				this.right = -1 * right;
				this.bottom = bottom;
				this.canOverRun = canOverRun;
			}

			/// <summary>
			/// 左右マージンを所得する。
			/// </summary>
			public float width {
				get {
					// Adds absolute values so that the negated right counts as a distance: left 0
					// and right -800 give 800. The onScroll ratios divide by this value.
					return Mathf.Abs(left) + Mathf.Abs(right);
				}
			}

			/// <summary>
			/// 上下マージンを所得する。
			/// </summary>
			public float height {
				get {
					// Same sum for the vertical limits: top 500 and bottom 0 give 500. It is the
					// divisor of the vertical onScroll ratios.
					return Mathf.Abs(top) + Mathf.Abs(bottom);
				}
			}
		}

		/// <summary>
		/// スクロール制御の種類を指定する。
		/// </summary>
		public enum ScrollType: int {

			/// <summary>
			/// 水平にスクロールさせる。
			/// </summary>
			Horizontal = 0,
			
			/// <summary>
			/// 垂直に座位ロールさせる。
			/// </summary>
			Vertical = 1,
			
			/// <summary>
			/// 水平および垂直にスクロールさせる。
			/// </summary>
			Both = 2,
			
			/// <summary>
			/// 水平にスクロールさせ垂直にフリックさせる。
			/// </summary>
			HScroll_VFlick = 3,
			
			/// <summary>
			/// 垂直にスクロールさせ水平にフリックさせる。
			/// </summary>
			VScroll_HFlick = 4,
			
			/// <summary>
			/// フリックのみを行い水平および垂直方向にフリックさせる。
			/// </summary>
			FlickOnlyBoth = 5,
			
			/// <summary>
			/// フリックのみを行い水平にフリックさせる。
			/// </summary>
			FlickOnlyHorizontal = 6,
			
			/// <summary>
			/// フリックのみを行い垂直にフリックさせる。
			/// </summary>
			FlickOnlyVertical = 7,
		}

		/// <summary>
		/// スクロール管理を生成し管理下に置く。
		/// </summary>
		/// <returns>スクロール管理</returns>
		/// <param name="scrollType">スクロール種別</param>
		/// <param name="easeType">テーブル内のスクロール挙動</param>
		/// <param name="onFlick">フリック時に実行する処理。</param>
		/// <param name="onMovePage">半分以上スクロールした時に呼ばれる処理。</param>
		/// <param name="pageScale">指定ページへ移動する時に、きっかり移動せずに多く移動してしまう場合は、アジャスト用。</param>
		/// <param name="movePageAdjust">大雑把にしか移動できないときに、移動するしきい値調整用。</param>
		/// <param name="movePageByFlick">画面のグリッドレンダリングにこける場合はtrue。</param>
		/// <param name="flickDistanceThreshould">フリックしたものとみなす距離のしきい値。</param>
		/// <param name="onScroll">スクロールする際に呼ばれる処理。</param>
		/// <param name="limitRect">限界矩形。</param>
		/// <param name="onBeginScroll">スクロールを開始した際に継続して呼ばれる処理。</param>
		/// <param name="onEndScrollBegin">スクロールを終端に達した際に継続して呼ばれる処理。</param>
		/// <param name="onEndScroll">スクロールを終了した際に継続して呼ばれる処理。</param>
		public static Scroller AddComponentTo(Assemblies.Core.Image assembly, LimitRect limitRect, ScrollType scrollType,
		                                      EaseType easeType = EaseType.easeOutSine, 
		                                      OnFlick onFlick = null, OnMovePage onMovePage = null, float pageScale = 1f, float movePageAdjust = 1f, bool movePageByFlick = false, float flickDistanceThreshould = FLICK_DISTANSE_THRESHOLD,
											  OnScroll onScroll = null,
		                                      OnBeginScroll onBeginScroll = null, OnEndScrollBegin onEndScrollBegin = null, OnEndScroll onEndScroll = null) {
			// Each call adds a new Scroller to the image's game object. The same image serves as
			// both the assembly and the element that is moved.
			var scroller = assembly.gameObject.AddComponent<Scroller>();
			scroller.assembly = assembly;
			scroller.targetComponent = assembly;
			scroller._limitRect = limitRect;
			scroller.onFlick = onFlick;
			scroller.movePageByFlick = movePageByFlick;
			scroller.scrollType = scrollType;
			scroller.easeType = easeType;
			scroller.onMovePage = onMovePage;
			scroller.pageScale = pageScale;
			scroller.movePageAdjust = movePageAdjust;
			scroller.movePageByFlick = movePageByFlick;
			scroller.flickDistanceThreshould = flickDistanceThreshould;
			scroller.onScroll = onScroll;
			// Both positions start from the element's position at attach time. defaultPosition
			// stays fixed as the origin of the onScroll ratios, while firstPosition is the page
			// origin that later gestures and page moves overwrite.
			scroller.defaultPosition = assembly.position;
			scroller.onBeginScroll = onBeginScroll;
			scroller.onEndScrollBegin = onEndScrollBegin;
			scroller.onEndScroll = onEndScroll;
			scroller.firstPosition = assembly.position;
			return scroller;
		}

		/// <summary>
		/// ドラッグの開始時に実行。
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) {
			// Counts pointers dragging at once. OnEndDrag only settles the element when this count
			// returns to zero.
			this.fingerCount++;
			// Vector3.zero marks that this pointer has no previous point yet. The first OnDrag
			// therefore only records a point without moving anything, and OnEndDrag skips flick
			// detection if no OnDrag followed.
			this.lastDragPoint[eventData.pointerId] = Vector3.zero;
			// Only the first finger, while active and not settling, resets the page origin. Page
			// thresholds are then measured from where this gesture began.
			if (fingerCount == 1 && this._isActive && !this._isMoving) {
				this.firstPosition = this.targetComponent.position;
			}
			// Runs for every pointer that begins a drag, even when the behaviour is inactive.
			if (this.onBeginScroll != null) {
				this.onBeginScroll();
			}
		}

		/// <summary>
		/// ドラッグ中に実行。
		/// </summary>
		public void OnDrag(PointerEventData eventData) {
			// When inactive, nothing moves, the last point and last touch time stay as they were,
			// and onScroll is not called.
			if (!this._isActive) {
				return;
			}
			// Removes the tween components from the game object so a running animation no longer
			// moves the element while the finger drags it.
			this.gameObject.RemoveComponent<iTween>();
			this.gameObject.RemoveComponent<PositionX>();
			this.gameObject.RemoveComponent<PositionY>();
			
			// The pointer's screen position is converted through the root's 2D camera, so every
			// delta below is in world units.
			this.currentDragPoint[eventData.pointerId] = ZennoVik.Assemblies.Core.Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position);
			// Moves only when a previous point exists for this pointer and the point has changed
			// since then.
			if (this.lastDragPoint[eventData.pointerId] != Vector3.zero && this.currentDragPoint[eventData.pointerId] != this.lastDragPoint[eventData.pointerId]) {
				switch (this.scrollType) {
				case ScrollType.Horizontal:
				case ScrollType.HScroll_VFlick:
					// With canOverRun false, the projected x is position.x plus the delta. If it
					// passes left, or the rect's sizeDelta.x exceeds size.x, the element is pinned
					// to left; if it falls below right, it is pinned to right. Each break skips
					// the free move for this event. Example: left 0, x -5, delta +10 projects to
					// 5, so x is pinned to 0.
					if (!this._limitRect.canOverRun) {
						if (this._limitRect.left < this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x)
							|| this.targetComponent.rect.sizeDelta.x > this.targetComponent.size.x) {
							this.targetComponent.position = new Vector3(this._limitRect.left, this.targetComponent.position.y, this.transform.position.z);
							break;
						}
						if (this._limitRect.right > this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x)) {
							this.targetComponent.position = new Vector3(this._limitRect.right, this.targetComponent.position.y, this.transform.position.z);
							break;
						}
					}
					// Moves the transform rather than targetComponent.position. Position is copied
					// back from the rect after the switch.
					this.transform.position = new Vector3(this.transform.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x), this.transform.position.y, this.transform.position.z);
					break;
				case ScrollType.Vertical:
				case ScrollType.VScroll_HFlick:
					// Bottom is the lowest allowed y and top the highest. In this case a
					// sizeDelta.y smaller than size.y pins the element to bottom.
					if (!this._limitRect.canOverRun) {
						if (this._limitRect.bottom > this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y)
							|| this.targetComponent.rect.sizeDelta.y < this.targetComponent.size.y) {
							this.targetComponent.position = new Vector3(this.targetComponent.position.x, this._limitRect.bottom, this.transform.position.z);
							break;
						}
						if (this._limitRect.top < this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y)) {
							this.targetComponent.position = new Vector3(this.targetComponent.position.x, this._limitRect.top, this.transform.position.z);
							break;
						}
					}
					this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y), this.transform.position.z);
					break;
				// Checks the vertical limits first, then the horizontal ones. If either axis is
				// clamped, the flag stops the free move on both axes for this event.
				case ScrollType.Both:
					var isOverWindowRect = false;
					if (!this._limitRect.canOverRun) {
						// In Both mode, a sizeDelta.y smaller than size.y pins the element to top,
						// not to bottom.
						if (this._limitRect.top < this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y)
							|| this.targetComponent.rect.sizeDelta.y < this.targetComponent.size.y) {
							isOverWindowRect = true;
							this.targetComponent.position = new Vector3(this.targetComponent.position.x, this._limitRect.top, this.transform.position.z);
						} else if (this._limitRect.bottom > this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y)) {
							isOverWindowRect = true;
							this.targetComponent.position = new Vector3(this.targetComponent.position.x, this._limitRect.bottom, this.transform.position.z);
						}
						if (this._limitRect.left < this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x)
							|| this.targetComponent.rect.sizeDelta.x > this.targetComponent.size.x) {
							isOverWindowRect = true;
							this.targetComponent.position = new Vector3(this._limitRect.left, this.targetComponent.position.y, this.transform.position.z);
						} else if (this._limitRect.right > this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x)) {
							isOverWindowRect = true;
							this.targetComponent.position = new Vector3(this._limitRect.right, this.targetComponent.position.y, this.transform.position.z);
						}
					}
					if (!isOverWindowRect) {
						this.transform.position = new Vector3(this.transform.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x),
							this.transform.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y), this.transform.position.z);
					}
					break;
				}
				// Resynchronises position with the rect's anchoredPosition after the transform
				// changes. This runs for every scroll type, including the flick-only ones, where
				// the switch moves nothing.
				this.targetComponent.position = this.targetComponent.rect.anchoredPosition;
			}
			
			// Stores the point even on the first event, which is what lets the next OnDrag and the
			// flick check in OnEndDrag use it.
			this.lastDragPoint[eventData.pointerId] = this.currentDragPoint[eventData.pointerId];
			// Stores the seconds since the previous drag event times 100. SmoothScroll uses it as
			// the inertia duration: 0.02 s gives 2. Because lastTouch starts at -1, the first drag
			// ever gives (Time.time + 1) × 100.
			this.dragDeltaTime = (Time.time - this.lastTouch) * SMOOTH_SCROLL_ADJUST;
			this.lastTouch = Time.time;
			
			// Sends one ratio per axis, whatever the scroll type: (position - defaultPosition) /
			// limit size. Example: default x 0, x -400 and width 800 give -0.5.
			if (this.onScroll != null) {
				this.onScroll(ScrollType.Horizontal, (float)(this.targetComponent.position.x - this.defaultPosition.x) / this._limitRect.width);
				this.onScroll(ScrollType.Vertical, (float)(this.targetComponent.position.y - this.defaultPosition.y) / this._limitRect.height);
			}
		}

		/// <summary>
		/// ドラッグの終了時に実行。
		/// </summary>
		public void OnEndDrag(PointerEventData eventData) {
			// Stays zero unless a flick is detected below. A detected direction also forces the
			// page decisions further down.
			var moveDirection = Vector2.zero;
			this.fingerCount--;
			// Only the release of the last finger settles the element, and an inactive behaviour
			// returns before any tween is touched.
			if (this.fingerCount > 0 || !this._isActive) {
				return;
			}
			// Cancels the tween components and any running "Moving" sequence, so the settle
			// sequence built below starts from the current position.
			this.gameObject.RemoveComponent<iTween>();
			this.gameObject.RemoveComponent<PositionX>();
			this.gameObject.RemoveComponent<PositionY>();
			if (this.onEndScrollBegin != null) {
				this.onEndScrollBegin();
			}
			// A running sequence is stopped before it is removed, so it does not keep moving the
			// element.
			if (this.targetComponent.sequence.Exists("Moving")) {
				if (this.targetComponent.sequence.Load("Moving").running) {
					this.targetComponent.sequence.Load("Moving").StopImmediately();
				}
				this.targetComponent.sequence.Remove("Moving");
			}

			// The release point is compared with the last OnDrag point. Flicks and the final
			// inertia both use this last delta.
			this.currentDragPoint[eventData.pointerId] = Core.Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position);
			// Flick detection runs when a flick handler exists or page moves by flick are enabled.
			// It needs the release to come within 0.1 s of the last drag event and a recorded
			// previous point.
			if (this.onFlick != null || this.movePageByFlick) {
				if (Time.time - this.lastTouch < FLICK_TIME_THRESHOLD && this.lastDragPoint[eventData.pointerId] != Vector3.zero) {
					// The horizontal flick check is skipped for Vertical, HScroll_VFlick and
					// FlickOnlyVertical.
					if (this.scrollType != ScrollType.Vertical && this.scrollType != ScrollType.HScroll_VFlick && this.scrollType != ScrollType.FlickOnlyVertical) {
						if (Mathf.Abs(this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x) > this.flickDistanceThreshould) {
							// The direction is opposite to the finger: x falling from 10 to 4 (a
							// distance of 6, above the default threshold of 2) gives
							// Vector2.right.
							moveDirection = this.currentDragPoint[eventData.pointerId].x < this.lastDragPoint[eventData.pointerId].x ? Vector2.right : Vector2.left;
							// A handler returning true ends the gesture here with onEndScroll and
							// no settle. If it returns false, or there is no handler, the
							// direction is kept for the page decision.
							if (this.onFlick != null && this.onFlick(moveDirection)) {
								if (this.onEndScroll != null) {
									this.onEndScroll();
								}
								return;
							}
						}
					}
					// The vertical check runs only when no horizontal flick was found. It is
					// skipped for Horizontal, VScroll_HFlick and FlickOnlyHorizontal, and a
					// falling y gives Vector2.up.
					if (moveDirection == Vector2.zero && this.scrollType != ScrollType.Horizontal && this.scrollType != ScrollType.VScroll_HFlick && this.scrollType != ScrollType.FlickOnlyHorizontal) {
						if (Mathf.Abs(this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y) > this.flickDistanceThreshould) {
							moveDirection = this.currentDragPoint[eventData.pointerId].y < this.lastDragPoint[eventData.pointerId].y ? Vector2.up : Vector2.down;
							if (this.onFlick != null && this.onFlick(moveDirection)) {
								if (this.onEndScroll != null) {
									this.onEndScroll();
								}
								return;
							}
						}
					}
				}
			}

			// Flick-only types stop after flick handling: there is no bounce-back, and onEndScroll
			// runs only if a handler returned true.
			switch (this.scrollType) {
			case ScrollType.FlickOnlyBoth:	// ここから先はフリック系を処理しない。
			case ScrollType.FlickOnlyHorizontal:
			case ScrollType.FlickOnlyVertical:
				return;
			}
			
			// The vertical bounce-back is checked before the horizontal one and returns when it
			// fires, so in Both mode at most one axis bounces per release.
			if (this.scrollType != ScrollType.Horizontal && this.scrollType != ScrollType.HScroll_VFlick) {
				// Above top, or with sizeDelta.y below size.y, the element tweens back to top over
				// 0.5 s. The sequence sets _isMoving and firstPosition when it starts and clears
				// _isMoving when it ends.
				if (this._limitRect.top < this.targetComponent.position.y || this.targetComponent.rect.sizeDelta.y < this.targetComponent.size.y) {
					this.targetComponent.sequence.InitOrLoad("Moving").Add(delegate() {
						this._isMoving = true;
						this.firstPosition = new Vector3(this.targetComponent.position.x, this._limitRect.top, this.targetComponent.position.z);
					}).MoveToYWithWait(this.targetComponent, this._limitRect.top, 0.5f, this.easeType, LoopType.none).Add(delegate() {
						this._isMoving = false;
					}).Run();
					// onScroll reports 0 and onEndScroll runs right after Run, not when the tween
					// ends.
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Vertical, 0);
					}
					if (this.onMovePage != null) {
						// A down flick, or a rise from firstPosition of at least half the screen
						// height, reports +1; the opposite reports -1. Example: screen height 960
						// and a rise of 500 (at least 480) give +1.
						if (moveDirection == Vector2.down || (1f * (this.targetComponent.position.y - this.firstPosition.y)) >= Core.Root.currentRoot.screenDimension.y / 2f) {
							this.onMovePage(1);
						} else if (moveDirection == Vector2.up || (1f * (this.targetComponent.position.y - this.firstPosition.y)) <= -1f * Core.Root.currentRoot.screenDimension.y / 2f) {
							this.onMovePage(-1);
						} else {
							this.onMovePage(0);
						}
					}
					if (this.onEndScroll != null) {
						this.onEndScroll();
					}
					return;
				}
				// Below bottom, the element tweens to bottom and onScroll reports 1. Page
				// reporting works the same way as for top.
				if (this._limitRect.bottom > this.targetComponent.position.y) {
					this.targetComponent.sequence.InitOrLoad("Moving").Add(delegate() {
						this._isMoving = true;
						this.firstPosition = new Vector3(this.targetComponent.position.x, this._limitRect.bottom, this.targetComponent.position.z);
					}).MoveToYWithWait(this.targetComponent, this._limitRect.bottom, 0.5f, this.easeType, LoopType.none).Add(delegate() {
						this._isMoving = false;
					}).Run();
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Vertical, 1);
					}
					if (this.onMovePage != null) {
						if (moveDirection == Vector2.down || (1f * (this.targetComponent.position.y - this.firstPosition.y)) >= Core.Root.currentRoot.screenDimension.y / 2f) {
							this.onMovePage(1);
						} else if (moveDirection == Vector2.up || (1f * (this.targetComponent.position.y - this.firstPosition.y)) <= -1f * Core.Root.currentRoot.screenDimension.y / 2f) {
							this.onMovePage(-1);
						} else {
							this.onMovePage(0);
						}
					}
					if (this.onEndScroll != null) {
						this.onEndScroll();
					}
					return;
				}
			}
			// The horizontal bounce-back runs for every type except Vertical and VScroll_HFlick,
			// and it mirrors the vertical one using left and right.
			if (this.scrollType != ScrollType.Vertical && this.scrollType != ScrollType.VScroll_HFlick) {
				if (this._limitRect.left < this.targetComponent.position.x || this.targetComponent.rect.sizeDelta.x > this.targetComponent.size.x) {
					this.targetComponent.sequence.InitOrLoad("Moving").Add(delegate() {
						this._isMoving = true;
						this.firstPosition = new Vector3(this._limitRect.left, this.targetComponent.position.y, this.targetComponent.position.z);
					}).MoveToXWithWait(this.targetComponent, this._limitRect.left, 0.5f, this.easeType, LoopType.none).Add(delegate() {
						this._isMoving = false;
					}).Run();
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Horizontal, 0);
					}
					if (this.onMovePage != null) {
						// Horizontal signs are reversed from vertical: a left flick, or dx of at
						// least half the screen width × pageScale, reports -1. Example: width 640,
						// pageScale 1 and dx -330 (at most -320) give +1.
						if (moveDirection == Vector2.left || (this.targetComponent.position.x - this.firstPosition.x) >= Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
							this.onMovePage(-1);
						} else if (moveDirection == Vector2.right || (this.targetComponent.position.x - this.firstPosition.x) <= -1f * Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
							this.onMovePage(1);
						} else {
							this.onMovePage(0);
						}
					}
					if (this.onEndScroll != null) {
						this.onEndScroll();
					}
					return;
				}
				// Below right, the element tweens to right and onScroll reports 1.
				if (this._limitRect.right > this.targetComponent.position.x)
				{
					this.targetComponent.sequence.InitOrLoad("Moving").Add(delegate() {
						this._isMoving = true;
						this.firstPosition = new Vector3(this._limitRect.right, this.targetComponent.position.y, this.targetComponent.position.z);
					}).MoveToXWithWait(this.targetComponent, this._limitRect.right, 0.5f, this.easeType, LoopType.none).Add(delegate() {
						this._isMoving = false;
					}).Run();
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Horizontal, 1);
					}
					if (this.onMovePage != null) {
						if (moveDirection == Vector2.left || (this.targetComponent.position.x - this.firstPosition.x) >= Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
							this.onMovePage(-1);
						} else if (moveDirection == Vector2.right || (this.targetComponent.position.x - this.firstPosition.x) <= -1f * Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
							this.onMovePage(1);
						} else {
							this.onMovePage(0);
						}
					}
					if (this.onEndScroll != null) {
						this.onEndScroll();
					}
					return;
				}
			}

			// Reached only when the element is within its limits. The closing delegate clears
			// _isMoving and calls onEndScroll, so on this path onEndScroll runs after the tweens.
			var sc = this.targetComponent.sequence.InitOrLoad("Moving");
			sc.Add(delegate() {
				this._isMoving = true;
			});
			// With a page handler, the element snaps to whole pages instead of gliding by inertia.
			if (this.onMovePage != null) {
				if (this.scrollType != ScrollType.Horizontal && this.scrollType != ScrollType.HScroll_VFlick) {
					// Displacement is scaled by movePageAdjust and compared with half the screen
					// height, which does not include pageScale. The target is one page up, capped
					// at top. Example: firstPosition y 0, height 960, pageScale 1, top 1920 give
					// 960.
					if (moveDirection == Vector2.down || this.movePageAdjust * (this.targetComponent.position.y - this.firstPosition.y) > Core.Root.currentRoot.screenDimension.y / 2f) {
						this.onMovePage(1);
						sc.MoveToYWithWait(this.targetComponent, Mathf.Min(this.firstPosition.y + Core.Root.currentRoot.screenDimension.y * this.pageScale, this._limitRect.top), 0.5f, this.easeType, LoopType.none);
						// firstPosition moves to the target at once, so the next gesture and
						// MovePage measure from the new page. The ratio is firstPosition / height,
						// not measured from defaultPosition.
						this.firstPosition = new Vector3(this.targetComponent.position.x, Mathf.Min(this.firstPosition.y + Core.Root.currentRoot.screenDimension.y * this.pageScale, this._limitRect.top), this.targetComponent.position.z);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Vertical, (this.firstPosition.y) / this._limitRect.height);
						}
					} else if (moveDirection == Vector2.up || this.movePageAdjust * (this.targetComponent.position.y - this.firstPosition.y) < -1 * Core.Root.currentRoot.screenDimension.y / 2f) {
						this.onMovePage(-1);
						// The previous page is one page height below firstPosition, floored at
						// bottom.
						sc.MoveToYWithWait(this.targetComponent, Mathf.Max(this.firstPosition.y - Core.Root.currentRoot.screenDimension.y * this.pageScale, this._limitRect.bottom), 0.5f, this.easeType, LoopType.none);
						this.firstPosition = new Vector3(this.targetComponent.position.x, Mathf.Max(this.firstPosition.y - Core.Root.currentRoot.screenDimension.y * this.pageScale, this._limitRect.bottom), this.targetComponent.position.z);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Vertical, (this.firstPosition.y) / this._limitRect.height);
						}
					} else {
						// When neither threshold is met, the handler gets 0 and the element
						// returns to the current page origin.
						this.onMovePage(0);
						sc.MoveToYWithWait(this.targetComponent, this.firstPosition.y, 0.5f, this.easeType, LoopType.none);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Vertical, (this.firstPosition.y) / this._limitRect.height);
						}	
					}
				}
				// In Both mode both axes are evaluated, so onMovePage is called twice on one
				// release.
				if (this.scrollType != ScrollType.Vertical && this.scrollType != ScrollType.VScroll_HFlick) {
					// A left flick, or scaled dx above half the width × pageScale, reports -1 and
					// targets one page to the right, capped at left. Example: firstPosition x
					// -1280 and width 640 give -640.
					if (moveDirection == Vector2.left || this.movePageAdjust * (this.targetComponent.position.x - this.firstPosition.x) > Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
						this.onMovePage(-1);
						sc.MoveToXWithWait(this.targetComponent, Mathf.Min(this.firstPosition.x + Core.Root.currentRoot.screenDimension.x * this.pageScale, this._limitRect.left), 0.5f, this.easeType, LoopType.none);
						this.firstPosition = new Vector3(Mathf.Min(this.firstPosition.x + Core.Root.currentRoot.screenDimension.x * this.pageScale, this._limitRect.left), this.targetComponent.position.y, this.targetComponent.position.z);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Horizontal, (this.firstPosition.x) / this._limitRect.width);
						}
					} else if (moveDirection == Vector2.right || this.movePageAdjust * (this.targetComponent.position.x - this.firstPosition.x) < -1f * Core.Root.currentRoot.screenDimension.x * this.pageScale / 2f) {
						this.onMovePage(1);
						// The target is one page lower in x, floored at right. Example:
						// firstPosition 0, dx -400 (below -320) and right -1920 give max(-640,
						// -1920) = -640.
						sc.MoveToXWithWait(this.targetComponent, Mathf.Max(this.firstPosition.x - Core.Root.currentRoot.screenDimension.x * this.pageScale, this._limitRect.right), 0.5f, this.easeType, LoopType.none);
						this.firstPosition = new Vector3(Mathf.Max(this.firstPosition.x - Core.Root.currentRoot.screenDimension.x * this.pageScale, this._limitRect.right), this.targetComponent.position.y, this.targetComponent.position.z);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Horizontal, (this.firstPosition.x) / this._limitRect.width);
						}
					} else {
						// When neither threshold is met, the handler gets 0 and the element tweens
						// back to the current page's x.
						this.onMovePage(0);
						sc.MoveToXWithWait(this.targetComponent, this.firstPosition.x, 0.5f, this.easeType, LoopType.none);
						if (this.onScroll != null) {
							this.onScroll(ScrollType.Horizontal, (this.firstPosition.x) / this._limitRect.width);
						}	
					}
				}
			} else {
				// Without a page handler, the release event's own delta is applied without
				// clamping before the inertia is added.
				switch (this.scrollType) {
				case ScrollType.Horizontal:
				case ScrollType.HScroll_VFlick:
					this.transform.position = new Vector3(this.transform.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x), this.transform.position.y, this.transform.position.z);
					break;
				case ScrollType.Vertical:
				case ScrollType.VScroll_HFlick:
					this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y), this.transform.position.z);
					break;
				case ScrollType.Both:
					this.transform.position = new Vector3(this.transform.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x),
						this.transform.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y), this.transform.position.z);
					break;
				}
				// Resynchronises position from the rect so SmoothScroll projects from the moved
				// position.
				this.targetComponent.position = this.targetComponent.rect.anchoredPosition;
				// Adds inertia for each scrolling axis. Both adds vertical then horizontal to the
				// same sequence.
				switch (this.scrollType) {
				case ScrollType.Horizontal:
				case ScrollType.HScroll_VFlick:
					this.SmoothScroll(sc, ScrollType.Horizontal, eventData);
					break;
				case ScrollType.Vertical:
				case ScrollType.VScroll_HFlick:
					this.SmoothScroll(sc, ScrollType.Vertical, eventData);
					break;
				case ScrollType.Both:
					this.SmoothScroll(sc, ScrollType.Vertical, eventData);
					this.SmoothScroll(sc, ScrollType.Horizontal, eventData);
					break;
				}
			}
			// Clears _isMoving and reports onEndScroll once all tweens added above have run.
			sc.Add(delegate() {
				this._isMoving = false;
				if (this.onEndScroll != null) {
					this.onEndScroll();
				}
			});
			sc.Run();
		}

		/// <summary>
		/// 指定ページへ移動する。
		/// </summary>
		/// <param name="pageAmount">移動量。</param>
		/// <param name="duration">移動にかける時間(秒)。</param>
		/// <param name="easeType">アニメーションの緩急。</param>
		public void MovePage(int pageAmount, float duration = 0.5f, EaseType easeType = EaseType.easeOutSine) {
			// Any other scroll type only logs a warning and returns, and nothing moves.
			if (this.scrollType != ScrollType.Horizontal && this.scrollType != ScrollType.Vertical) {
				Debug.LogWarning("Scroller Behaviour の MovePage メソッドは、Horizontal & Vertical 以外のスクロール種別には対応していません。");
				return;
			}
			// Uses its own sequence name, so OnEndDrag's stop of "Moving" does not remove this
			// sequence.
			var sc = this.targetComponent.sequence.InitOrLoad("MovePage");
			sc.Add (delegate {
				this._isMoving = true;
			});
			float moveTo;
			switch (this.scrollType) {
			case ScrollType.Horizontal:
				// A positive pageAmount moves to smaller x, matching onMovePage(1). Example: x
				// -640, width 640, pageScale 1 and pageAmount 1 give -1280, then max with right.
				moveTo = this.targetComponent.position.x - Core.Root.currentRoot.screenDimension.x * pageScale * pageAmount;
				// The sign of pageAmount chooses which limit clamps the target. A pageAmount of
				// zero takes the else branch, so the target is min(x, left).
				if (0 < pageAmount) {
					sc.MoveToXWithWait(this.targetComponent, Mathf.Max(moveTo, this._limitRect.right), duration, easeType, LoopType.none);
					// firstPosition is set to the target before the tween runs, so a drag made
					// during the move pages from the new position.
					this.firstPosition = new Vector3(Mathf.Max(moveTo, this._limitRect.right), this.targetComponent.position.y, this.targetComponent.position.z);
				} else {
					sc.MoveToXWithWait(this.targetComponent, Mathf.Min(moveTo, this._limitRect.left), duration, easeType, LoopType.none);
					this.firstPosition = new Vector3(Mathf.Min(moveTo, this._limitRect.left), this.targetComponent.position.y, this.targetComponent.position.z);
				}
				break;
			case ScrollType.Vertical:
				// Vertical adds instead: a positive pageAmount raises y, capped at top, while zero
				// or a negative amount is floored at bottom.
				moveTo = this.targetComponent.position.y + Core.Root.currentRoot.screenDimension.y * pageScale * pageAmount;
				if (0 < pageAmount) {
					sc.MoveToYWithWait(this.targetComponent, Mathf.Min(moveTo, this._limitRect.top), duration, easeType, LoopType.none);
					this.firstPosition = new Vector3(this.targetComponent.position.x, Mathf.Min(moveTo, this._limitRect.top), this.targetComponent.position.z);
				} else {
					sc.MoveToYWithWait(this.targetComponent, Mathf.Max(moveTo, this._limitRect.bottom), duration, easeType, LoopType.none);
					this.firstPosition = new Vector3(this.targetComponent.position.x, Mathf.Max(moveTo, this._limitRect.bottom), this.targetComponent.position.z);
				}
				break;
			}
			sc.Add (delegate {
				this._isMoving = false;
			});
			sc.Run();
		}

		/// <summary>
		/// 指定量ページを移動する。
		/// </summary>
		/// <param name="delta">指定量。</param>
		/// <param name="duration">移動にかける時間(秒)。</param>
		/// <param name="easeType">アニメーションの緩急。</param>
		public void MoveBy(float delta, float duration = 0.5f, EaseType easeType = EaseType.easeOutSine) {
			// Like MovePage, this accepts only Horizontal and Vertical.
			if (this.scrollType != ScrollType.Horizontal && this.scrollType != ScrollType.Vertical) {
				Debug.LogWarning("Scroller Behaviour の MoveBy メソッドは、Horizontal & Vertical 以外のスクロール種別には対応していません。");
				return;
			}
			var sc = this.targetComponent.sequence.InitOrLoad("MoveBy");
			sc.Add (delegate {
				this._isMoving = true;
			});
			switch (this.scrollType) {
			case ScrollType.Horizontal:
				// Horizontal moves are clamped only against right, and vertical moves only against
				// top. firstPosition is not updated, so a later paging release measures from the
				// earlier page origin.
				sc.MoveToXWithWait(this.targetComponent, Mathf.Max(this.targetComponent.position.x + delta, this._limitRect.right), duration, easeType, LoopType.none);
				break;
			case ScrollType.Vertical:
				sc.MoveToYWithWait(this.targetComponent, Mathf.Min(this.targetComponent.position.y + delta, this._limitRect.top), duration, easeType, LoopType.none);
				break;
			}
			sc.Add (delegate {
				this._isMoving = false;
			});
			sc.Run();
		}

		/// <summary>
		/// 慣性をシーケンスに加える。
		/// </summary>
		/// <param name="sc">加えるシーケンス。</param>
		/// <param name="scrollType">追加する慣性のスクロール種別。</param>
		/// <param name="eventData">ポインターイベントの情報。</param>
		private void SmoothScroll(Utilities.Sequence.SequenceContainer sc, ScrollType scrollType, PointerEventData eventData) {
			// Projects the position by the last drag delta × 100. Example: x -200 and delta -3
			// project to -500.
			switch (scrollType) {
			case ScrollType.Horizontal:
				// A projection past left tweens to left over 0.5 s with the configured easing, and
				// onScroll reports 0.
				if (this._limitRect.left < this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x) * SMOOTH_SCROLL_ADJUST) {
					sc.MoveToXWithWait(this.targetComponent, this._limitRect.left, 0.5f, this.easeType, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Horizontal, 0);
					}
				} else if (this._limitRect.right > this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x) * SMOOTH_SCROLL_ADJUST) {
					sc.MoveToXWithWait(this.targetComponent, this._limitRect.right, 0.5f, this.easeType, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Horizontal, 1);
					}
				} else {
					// A projection inside the limits tweens over dragDeltaTime with easeOutSine,
					// whatever easeType was configured. The reported ratio is the projected
					// position minus defaultPosition, divided by the width.
					sc.MoveToXWithWait(this.targetComponent, (this.targetComponent.position.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x) * SMOOTH_SCROLL_ADJUST),
					                   this.dragDeltaTime, EaseType.easeOutSine, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Horizontal, (this.targetComponent.position.x - this.defaultPosition.x + (this.currentDragPoint[eventData.pointerId].x - this.lastDragPoint[eventData.pointerId].x) * SMOOTH_SCROLL_ADJUST) / this._limitRect.width);
					}
				}
				break;
			case ScrollType.Vertical:
				// The vertical mirror: past top reports 0 and past bottom reports 1. Otherwise the
				// element glides to the projected y over dragDeltaTime.
				if (this._limitRect.top < this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y) * SMOOTH_SCROLL_ADJUST) {
					sc.MoveToYWithWait(this.targetComponent, this._limitRect.top, 0.5f, this.easeType, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Vertical, 0);
					}
				} else if (this._limitRect.bottom > this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y) * SMOOTH_SCROLL_ADJUST) {
					sc.MoveToYWithWait(this.targetComponent, this._limitRect.bottom, 0.5f, this.easeType, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Vertical, 1);
					}
				} else {
					sc.MoveToYWithWait(this.targetComponent, this.targetComponent.position.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y) * SMOOTH_SCROLL_ADJUST,
					                   this.dragDeltaTime, EaseType.easeOutSine, LoopType.none);
					if (this.onScroll != null) {
						this.onScroll(ScrollType.Vertical, (this.targetComponent.position.y - this.defaultPosition.y + (this.currentDragPoint[eventData.pointerId].y - this.lastDragPoint[eventData.pointerId].y) * SMOOTH_SCROLL_ADJUST) / this._limitRect.height);
					}
				}
				break;
			}
		}
	}
}
