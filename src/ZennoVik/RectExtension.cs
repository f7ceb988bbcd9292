/*
 * Extension methods that turn pointer events and selector changes on a Rect into UniRx
 * observables. Raw pointer streams come from OnPointerEventAsObservable, which registers a handler
 * through AddEventHandler and pushes each event into a Subject. The finger and flick methods build
 * gestures on top of those streams by reading the current pointer data on a 100 ms timer or once
 * per frame. The selection methods filter the rectSelector of Root.currentRoot by comparing
 * selection indices truncated to int. When isRepeat is false, most methods stop after one event,
 * while the end-drag and selection methods take one event and resubscribe with RepeatUntilDestroy
 * on the Rect's gameObject; the derived streams cast the active input module to
 * AccessibleStandaloneInputModule, so that module must be the current one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;
using ZennoVik.Assemblies.Core;
using ZennoVik.UnityEngineExtensions.EventSystems;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik {
    public static class RectExtension {
        /// <summary>
        /// Minimum press-to-release distance, on either axis, for OnFingerFlickAsObservable to
        /// treat a pointer release as a flick.
        /// </summary>
        private const float FLICK_THRESHOLD = 50;
        private const float FLICK_DURATION = 0.5f;
        /// <summary>
        /// Values start at 1, so Left is 1 and Unknown is 5, and default(FlickAxis), which is 0,
        /// matches no member.
        /// </summary>
        public enum FlickAxis {
            Left=1,
            Right,
            Top,
            Bottom,
            Unknown
        }
        ////////////////////////////////////////
        // check function
        public static bool IsSelectionFocus(this Rect self) {
            // Returns true only while the selector accepts events and every component of this
            // rect's selectionIndex is approximately equal to the current index. The selection
            // observables further down truncate to int instead, so an index of 1.4 and one of 1.0
            // differ here but match there.
            if(Root.currentRoot.rectSelector.eventReceivable) {
                if(Mathf.Approximately(self.selectionIndex.x, Root.currentRoot.rectSelector.currentSelectionIndex.x)) {
                    if(Mathf.Approximately(self.selectionIndex.y, Root.currentRoot.rectSelector.currentSelectionIndex.y)) {
                        if(Mathf.Approximately(self.selectionIndex.z, Root.currentRoot.rectSelector.currentSelectionIndex.z)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        ////////////////////////////////////////
        // event handler from raw pointer event function
        public static IObservable<PointerEventData> OnSingleTapAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f, float thresholdMoving=10.0f) {
            // A click counts as a tap only when the release lands strictly within thresholdMoving
            // of the press point. For example, a press at (100,100) and a release at (106,108) are
            // exactly 10 apart, so that click is dropped at the default threshold.
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.PointerClick)
            .Where(x => Vector2.Distance(x.pressPosition, x.position) < thresholdMoving)
            .Share();
            // When repeating, ThrottleFirst forwards the first event and drops any further events
            // that arrive within repeatInterval seconds; otherwise Take(1) passes the first event
            // and then completes.
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        /// <summary>
        /// Follows the same pattern as the tap method, without the movement filter; the other raw
        /// pointer methods below differ only in the trigger type they pass in.
        /// </summary>
        public static IObservable<PointerEventData> OnFingerDownAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.PointerDown)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerUpAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.PointerUp)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerEnterAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.PointerEnter)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerExitAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.PointerExit)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnDragAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.Drag)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnBeginDragAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.BeginDrag)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnEndDragAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // The stream takes a single EndDrag event and is resubscribed by RepeatUntilDestroy
            // until the gameObject is destroyed. Each resubscription reuses the same Subject, so
            // only one handler is ever registered for it. The throttle is added only when
            // repeatInterval is non-zero.
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.EndDrag)
            .Take(1);
            if(!Mathf.Approximately(0.0f, repeatInterval)) sequence = sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval));
            return (isRepeat) ? sequence.RepeatUntilDestroy(self.gameObject) : sequence;
        }
        ////////////////////////////////////////
        // event handler of slightly synthesized from raw pointer event function
        public static IObservable<PointerEventData> OnFingerMoveAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Reads the same Drag trigger as OnDragAsObservable and applies the same repeat
            // handling.
            var sequence = self.OnPointerEventAsObservable(EventTriggerType.Drag)
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerMoveBeginAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
			const float kInsensitive = 5.0f;
			// Amb keeps whichever source fires first, press or drag, for the life of the
			// subscription. Each event from that source restarts a 100 ms sampler through Switch.
			// Each tick reads the pointer data for id -1, and Buffer(2,1) pairs consecutive
			// deltas. A start is reported when the earlier delta is exactly zero and the later one
			// has a magnitude of at least 5; for example, (0,0) followed by (3,4) passes, because
			// its magnitude is exactly 5.
			var sequence = self.OnFingerDownAsObservable()
			.Amb(self.OnFingerMoveAsObservable())
			.Select(x => Observable.Interval(TimeSpan.FromMilliseconds(100.00f)))
			.Switch()
			.Select(_ => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1))
			.Select(x => x.delta)
			.Buffer(2, 1)
			.Where(xs => xs.Count == 2)
			.Where(xs => xs[0].magnitude <= kInsensitive && xs[1].magnitude >= kInsensitive)
			.Where(xs => xs[0] == Vector2.zero && xs[1] != Vector2.zero)
			.Select(xs => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1))
			.Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerMoveEndAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
			const float kInsensitive = 5.0f;
			// Each detected movement start restarts the 100 ms sampler, replacing the previous
			// one.
			var sequence = self.OnFingerMoveBeginAsObservable()
			.Select(x => Observable.Interval(TimeSpan.FromMilliseconds(100.00f)))
			.Switch()
			.Select(_ => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1))
			.Select(x => x.delta)
			.Buffer(2, 1)
			.Where(xs => xs.Count == 2)
			.Where(xs => xs[0].magnitude >= kInsensitive && xs[1].magnitude <= kInsensitive)
			.Select(xs => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1))
			.Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerHoverAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // fingerLeave is subscribed anew by each TakeUntil, so Amb chooses afresh each time
            // and each hover ends on exit or release, whichever comes first.
            var fingerLeave = self.OnFingerExitAsObservable().Amb(self.OnFingerUpAsObservable());
            // Each enter event starts a per-frame stream of current pointer data that runs until
            // the pointer leaves. repeatInterval throttles the enter events, not the frames. With
            // isRepeat false, only the first frame's data is emitted.
            var sequence = self.OnFingerEnterAsObservable(true, repeatInterval)
            .SelectMany(x => self.UpdateAsObservable().TakeUntil(fingerLeave))
            .Select(_ => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1));
            return (isRepeat) ? sequence : sequence.Take(1);
        }
        public static IObservable<PointerEventData> OnFingerStationaryAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            var fingerLeave = self.OnFingerExitAsObservable().Amb(self.OnFingerUpAsObservable());
            // A press, or the end of a movement, starts a 250 ms delay. After it, the current
            // pointer data is emitted every frame while its delta stays zero. The stream stops at
            // the first non-zero delta or at exit or release.
            var sequence = self.OnFingerDownAsObservable(true, repeatInterval).Merge(self.OnFingerMoveEndAsObservable(true, repeatInterval))
            .Delay(TimeSpan.FromMilliseconds(250.0f))
            .SelectMany(x => self.UpdateAsObservable()
                .Select(_ => ((AccessibleStandaloneInputModule)EventSystem.current.currentInputModule).GetCurrentPointerEventData(-1))
                .TakeWhile(e => e.delta == Vector2.zero)
                .TakeUntil(fingerLeave));
            return (isRepeat) ? sequence : sequence.Take(1);
        }
        public static IObservable<FlickAxis> OnFingerFlickAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Zip pairs the nth press with the nth release by order of arrival, not by pointer id.
            // Only pairs whose release comes less than 500 ms after the press are kept.
            var sequence = self.OnFingerDownAsObservable().Timestamp()
            .Zip(self.OnFingerUpAsObservable().Timestamp(), (left, right) => new[] {left, right})
            .Where(xs => ((xs[1].Timestamp.Subtract(xs[0].Timestamp).TotalMilliseconds<500) ? true : false))
            .Select(xs => new[] {xs[1].Value.pressPosition, xs[1].Value.position})
            .Where(xs => ((FLICK_THRESHOLD<Mathf.Abs(xs[0].x - xs[1].x) || FLICK_THRESHOLD<Mathf.Abs(xs[0].y - xs[1].y)) ? true : false))
            .Select(xs => {
                // The dominant axis of press minus release picks the direction. For example, a
                // press at (200,100) and a release at (120,110) give dx=80 and dy=-10; x dominates
                // and 80 is over 50, so the result is Left. A positive y difference maps to
                // Bottom. When the two magnitudes are equal, such as dx=60 and dy=60, neither
                // branch runs and the result is Unknown.
                if(Mathf.Abs(xs[0].x - xs[1].x)>Mathf.Abs(xs[0].y - xs[1].y)) {
                    if(FLICK_THRESHOLD<Mathf.Abs(xs[0].x - xs[1].x) && 0<=(xs[0].x - xs[1].x)) return FlickAxis.Left;
                    if(FLICK_THRESHOLD<Mathf.Abs(xs[0].x - xs[1].x) && 0>(xs[0].x - xs[1].x)) return FlickAxis.Right;
                }
                if(Mathf.Abs(xs[0].x - xs[1].x)<Mathf.Abs(xs[0].y - xs[1].y)) {
                    if(FLICK_THRESHOLD<Mathf.Abs(xs[0].y - xs[1].y) && 0<=(xs[0].y - xs[1].y)) return FlickAxis.Bottom;
                    if(FLICK_THRESHOLD<Mathf.Abs(xs[0].y - xs[1].y) && 0>(xs[0].y - xs[1].y)) return FlickAxis.Top;
                }
                return FlickAxis.Unknown;
            })
            .Share();
            return (isRepeat) ? sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval)) : sequence.Take(1);
        }
        /// <summary>
        /// Each direction method builds its own flick stream, and each of those registers new press
        /// and release handlers through OnPointerEventAsObservable.
        /// </summary>
        public static IObservable<Unit> OnFingerFlickToLeftAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            return self.OnFingerFlickAsObservable(isRepeat, repeatInterval)
            .Where(x => x == FlickAxis.Left)
            .Select(_ => Unit.Default);
        }
        public static IObservable<Unit> OnFingerFlickToRightAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            return self.OnFingerFlickAsObservable(isRepeat, repeatInterval)
            .Where(x => x == FlickAxis.Right)
            .Select(_ => Unit.Default);
        }
        public static IObservable<Unit> OnFingerFlickToTopAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            return self.OnFingerFlickAsObservable(isRepeat, repeatInterval)
            .Where(x => x == FlickAxis.Top)
            .Select(_ => Unit.Default);
        }
        public static IObservable<Unit> OnFingerFlickToBottomAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            return self.OnFingerFlickAsObservable(isRepeat, repeatInterval)
            .Where(x => x == FlickAxis.Bottom)
            .Select(_ => Unit.Default);
        }
        ////////////////////////////////////////
        // event handler of slighly synthesized form rectSelector event function
        public static IObservable<Unit> OnSelectionSelectAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Matches a select event whose index, truncated to int, equals this rect's index.
            // Take(1) plus RepeatUntilDestroy keeps it firing, one event per subscription, until
            // the gameObject is destroyed.
            var sequence = Root.currentRoot.rectSelector.OnSelectAsObservable()
            .Where(v => ((int)v.x==(int)self.selectionIndex.x && (int)v.y==(int)self.selectionIndex.y && (int)v.z==(int)self.selectionIndex.z))
            .Select(_ => Unit.Default)
            .Take(1);
            if(!Mathf.Approximately(0.0f, repeatInterval)) sequence = sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval));
            return (isRepeat) ? sequence.RepeatUntilDestroy(self.gameObject) : sequence;
        }
        public static IObservable<float> OnSelectionFocusAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Emits the distance moved when the selection lands on this rect; for example, a move
            // from (0,0,0) to (3,4,0) yields 5.
            var sequence = Root.currentRoot.rectSelector.OnCurrentSelectionChangedAsObservable()
            .Where(pair => ((int)pair.Current.x==(int)self.selectionIndex.x && (int)pair.Current.y==(int)self.selectionIndex.y && (int)pair.Current.z==(int)self.selectionIndex.z))
            .Select(pair => Vector3.Distance(pair.Previous, pair.Current))
            .Take(1);
            if(!Mathf.Approximately(0.0f, repeatInterval)) sequence = sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval));
            return (isRepeat) ? sequence.RepeatUntilDestroy(self.gameObject) : sequence;
        }
        public static IObservable<float> OnSelectionBlurAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Requires that the previous index is this rect and that the current index differs in
            // at least one integer component, so a change within the same truncated cell does not
            // count as a blur.
            var sequence = Root.currentRoot.rectSelector.OnCurrentSelectionChangedAsObservable()
            .Where(pair => ((int)pair.Previous.x==(int)self.selectionIndex.x && (int)pair.Previous.y==(int)self.selectionIndex.y && (int)pair.Previous.z==(int)self.selectionIndex.z) && (((int)pair.Previous.x!=(int)pair.Current.x || (int)pair.Previous.y!=(int)pair.Current.y || (int)pair.Previous.z!=(int)pair.Current.z)))
            .Select(pair => Vector3.Distance(pair.Previous, pair.Current))
            .Take(1);
            if(!Mathf.Approximately(0.0f, repeatInterval)) sequence = sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval));
            return (isRepeat) ? sequence.RepeatUntilDestroy(self.gameObject) : sequence;
        }
        public static IObservable<float> OnSelectionPassThroughAsObservable(this Rect self, bool isRepeat=true, float repeatInterval=0.0f) {
            // Fires when the selection moves along one axis across this rect's index without
            // starting or ending on it, as judged by the pair helpers and the integer equality
            // checks.
            var sequence = Root.currentRoot.rectSelector.OnCurrentSelectionChangedAsObservable()
            .Where(pair => pair.IsContainsChangedRange(self.selectionIndex) && pair.IsSingleAxisChanged() && (!pair.Previous.IsEqualsAsInterger(self.selectionIndex) && !pair.Current.IsEqualsAsInterger(self.selectionIndex)))
            .Select(pair => {
                // Emits where this rect lies along the jump as a 0..1 fraction. For example, a
                // move in x from 0 to 4 with this rect at x=1 gives InverseLerp 0.25. An axis not
                // listed yields 0.
                switch(pair.GetChangedCoordinateAxis(true)) {
                case CoordinateAxis.PositiveX:
                case CoordinateAxis.NegativeX:
                    return Mathf.InverseLerp(pair.Previous.x, pair.Current.x, self.selectionIndex.x);
                case CoordinateAxis.PositiveY:
                case CoordinateAxis.NegativeY:
                    return Mathf.InverseLerp(pair.Previous.y, pair.Current.y, self.selectionIndex.y);
                case CoordinateAxis.PositiveZ:
                case CoordinateAxis.NegativeZ:
                    return Mathf.InverseLerp(pair.Previous.z, pair.Current.z, self.selectionIndex.z);
                }
                return 0.0f;
            })
            .Take(1);
            if(!Mathf.Approximately(0.0f, repeatInterval)) sequence = sequence.ThrottleFirst(TimeSpan.FromSeconds(repeatInterval));
            return (isRepeat) ? sequence.RepeatUntilDestroy(self.gameObject) : sequence;
        }
        ////////////////////////////////////////
        // event handler from raw pointer event function
        public static IObservable<PointerEventData> OnPointerEventAsObservable(this Rect self, EventTriggerType eventTriggerType) {
            // Every call creates a new Subject and registers a new handler, so each composed
            // method adds its own handlers. Nothing here completes the Subject; the finite forms
            // end only through Take(1).
            var publisher = new Subject<PointerEventData>();
            self.AddEventHandler(eventTriggerType, delegate(PointerEventData eventData) {
                if(publisher!=null) publisher.OnNext(eventData);
            });
            return publisher;
        }
    }
}
