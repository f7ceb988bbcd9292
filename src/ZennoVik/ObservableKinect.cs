/*
 * Turns BodyManager callbacks into UniRx streams for Kinect bodies: tracking changes, joint
 * updates, hand states and flicks. Tracking changes go through one cached BehaviorSubject per body
 * index, with -1 meaning any body, and every tracking stream here filters that subject. Joint
 * streams forward a joint's updates only between a tracking start and a later tracking loss for
 * the requested body or index. Flick streams buffer those joint positions into short time windows
 * and turn large first-to-last moves into FlickAxis values, using per-body thresholds from
 * thresholdMap with constants as fallback.
 */
namespace ZennoVik
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using ZennoVik.Libraries;
    using ZennoVik.Libraries.Kinect;
    using Windows.Kinect;
    using Body = ZennoVik.Libraries.Kinect.Body;

    public static class ObservableKinect
    {
        /// <summary>
        /// These are the fallbacks when no body is given or its thresholdMap has no entry. The
        /// distance is compared with differences of the joint transform's localPosition, and both
        /// durations are milliseconds.
        /// </summary>
        private const float DEFAULT_FLICK_DISTANCE = 200f;
        private const int DEFAULT_FLICK_BUFFER_DURATION = 100 * 1;
        private const int DEFAULT_FLICK_THROTTLE_DURATION = 100 * 1;

        public enum HandState
        {
            Open,
            Closed,
            Lasso
        }

        /// <summary>
        /// Member names serve as thresholdMap keys through ToString(), for example "FlickDistance".
        /// The numeric values play no part in the lookup.
        /// </summary>
        private enum ThresholdType
        {
            FlickDistance = 0x1,
            FlickBufferDuration = 0x2,
            FlickThrottleDuration = 0x3,
        }

        /// <summary>
        /// Holds one subject per index, shared by every subscriber to that index. Entries are never
        /// removed, and each starts with a null seed that the public views filter out.
        /// </summary>
        private static Dictionary<int, BehaviorSubject<Body>> _onBodyTrackingStateChangeSubjectMap = new Dictionary<int, BehaviorSubject<Body>>();

        //=========================================================
        /// Body Tracking
        //---------------------------------------------------------

        public static IObservable<Body> OnBodyTrackingStateChangeAsObservable()
        {
            // Index -1 selects changes of any body.
            return OnBodyTrackingStateChangeAsObservable(null, -1);
        }

        public static IObservable<Body> OnBodyTrackingStateChangeAsObservable(this Body self)
        {
            return OnBodyTrackingStateChangeAsObservable(self, -1);
        }

        public static IObservable<Body> OnBodyTrackingStateChangeAsObservable(int index)
        {
            return OnBodyTrackingStateChangeAsObservable(null, index);
        }

        private static IObservable<Body> OnBodyTrackingStateChangeAsObservable(Body body, int index)
        {
            // A body argument overrides index, so its subject is the same one plain index-based
            // callers of that body's index get.
            if (null != body)
            {
                index = body.index;
            }

            if (false == _onBodyTrackingStateChangeSubjectMap.ContainsKey(index))
            {
                _onBodyTrackingStateChangeSubjectMap[index] = new BehaviorSubject<Body>(null);

                // The delegate is added once, together with the subject for this index, and is
                // never removed.
                SingletonMonoBehaviour<BodyManager>.instance.AddOnBodyTrackingStateChangeDelegate(delegate(Body x, bool isTracked)
                {
                    // index is captured per subject, so the -1 subject receives every body's
                    // change and a numbered subject only its own. The isTracked argument is
                    // dropped, and consumers read kinectBody.IsTracked instead.
                    if (index == -1 || x.index == index)
                    {
                        _onBodyTrackingStateChangeSubjectMap[index].OnNext(x);
                    }
                });
            }

            // A BehaviorSubject replays its latest value to each new subscriber, so a late
            // subscriber at once gets the last body reported for this index. Before any change
            // only the null seed exists, and it is filtered out, so nothing is emitted.
            return _onBodyTrackingStateChangeSubjectMap[index].Where(x => null != x).AsObservable();
        }

        //---------------------------------------------------------

        public static IObservable<Body> OnBodyTrackingStartAsObservable(this Body self)
        {
            return OnBodyTrackingStartAsObservable(self, -1);
        }

        public static IObservable<Body> OnBodyTrackingStartAsObservable(int index)
        {
            return OnBodyTrackingStartAsObservable(null, index);
        }

        private static IObservable<Body> OnBodyTrackingStartAsObservable(Body body, int index)
        {
            // The flag is read from kinectBody when a replayed or new value reaches the filter, so
            // a replayed body that is tracked at subscription counts as a start.
            return OnBodyTrackingStateChangeAsObservable(body, index).Where(x => x.kinectBody.IsTracked);
        }

        //---------------------------------------------------------

        public static IObservable<Body> OnBodyTrackingFinishAsObservable(this Body self)
        {
            return OnBodyTrackingFinishAsObservable(self, -1);
        }

        public static IObservable<Body> OnBodyTrackingFinishAsObservable(int index)
        {
            return OnBodyTrackingFinishAsObservable(null, index);
        }

        private static IObservable<Body> OnBodyTrackingFinishAsObservable(Body body, int index)
        {
            // Because of the replay, subscribing after a body has already lost tracking emits at
            // once; the after-subscribe variant below avoids that.
            return OnBodyTrackingStateChangeAsObservable(body, index).Where(x => false == x.kinectBody.IsTracked);
        }

        private static IObservable<Body> OnBodyTrackingFinishAfterSubscribeAsObservable(int index)
        {
            // Makes sure the subject for this index exists, then skips the value it replays on
            // subscription so only later tracking losses are reported.
            OnBodyTrackingStateChangeAsObservable(null, index);
            // Skip(1) works on the raw subject, not the null-filtered view, so the one dropped
            // value is exactly the replayed one, whether that is the null seed or the last body.
            return _onBodyTrackingStateChangeSubjectMap[index]
                .Skip(1)
                .Where(x => null != x && false == x.kinectBody.IsTracked);
        }

        //=========================================================
        /// Hand State
        //---------------------------------------------------------

        public static IObservable<Pair<HandState>> OnHandStateChangedAsObservable(this Body self, Body.BodySide bodySide = Body.BodySide.Right)
        {
            return null;
        }

        //---------------------------------------------------------

        public static IObservable<Unit> OnHandClosedAsObservable(this Body self, Body.BodySide bodySide = Body.BodySide.Right)
        {
            // Emits Unit for each pair whose Current state is Closed; the opened and lassoed
            // variants below differ only in the state compared.
            return self.OnHandStateChangedAsObservable(bodySide)
                .Where(pair => pair.Current == HandState.Closed)
                .Select(_ => Unit.Default)
                .AsObservable();
        }

        //---------------------------------------------------------

        public static IObservable<Unit> OnHandOpenedAsObservable(this Body self, Body.BodySide bodySide = Body.BodySide.Right)
        {
            return self.OnHandStateChangedAsObservable(bodySide)
                .Where(pair => pair.Current == HandState.Open)
                .Select(_ => Unit.Default)
                .AsObservable();
        }

        //---------------------------------------------------------

        public static IObservable<Unit> OnHandLassoedAsObservable(this Body self, Body.BodySide bodySide = Body.BodySide.Right)
        {
            return self.OnHandStateChangedAsObservable(bodySide)
                .Where(pair => pair.Current == HandState.Lasso)
                .Select(_ => Unit.Default)
                .AsObservable();
        }

        //=========================================================
        /// Body Joint
        //---------------------------------------------------------

        public static IObservable<BodyJoint> OnBodyJointUpdateAsObservable(this Body self, JointType jointType)
        {
            // A body passed with index -1 is matched by reference when joints arrive.
            return OnBodyJointUpdateAsObservable(self, -1, jointType);
        }

        public static IObservable<BodyJoint> OnBodyJointUpdateAsObservable(int index, JointType jointType)
        {
            return OnBodyJointUpdateAsObservable(null, index, jointType);
        }

        private static IObservable<BodyJoint> OnBodyJointUpdateAsObservable(Body body, int index, JointType jointType)
        {
            var subject = new Subject<BodyJoint>();
            // Each call creates its own subject and registers its own delegate with BodyManager
            // for this joint type.
            SingletonMonoBehaviour<BodyManager>.instance.AddOnBodyJointUpdate(jointType, delegate (BodyJoint bodyJoint)
            {
                if (null != bodyJoint.body && null != bodyJoint.body.kinectBody && true == bodyJoint.body.kinectBody.IsTracked)
                {
                    // An explicit index wins; without an index, a body reference or a null
                    // body (meaning any tracked body) decides. A body passed with index -1 falls
                    // through to the reference check.
                    if (index != -1 && bodyJoint.body.index == index)
                    {
                        subject.OnNext(bodyJoint);
                    }
                    else if (index == -1 && (null == body || bodyJoint.body == body))
                    {
                        subject.OnNext(bodyJoint);
                    }
                }
            });

            // SkipUntil opens on the first tracked body for the index, and since the state subject
            // replays, a body already tracked opens it at once. With a body and index -1, the
            // start stream listens to all bodies and Where narrows it to that body. TakeUntil uses
            // the after-subscribe variant so an earlier, replayed loss does not end the stream
            // before it starts.
            return subject
                .SkipUntil(OnBodyTrackingStartAsObservable(index).Where(x => x.kinectBody.IsTracked && (null == body || x == body)))
                .TakeUntil(OnBodyTrackingFinishAfterSubscribeAsObservable(index).Where(x => null == body || x == body))
                .AsObservable();
        }

        //=================================================================
        /// Hand
        //-----------------------------------------------------------------

        public static IObservable<FlickAxis> OnFlickHandLeftAsObservable(this Body self)
        {
            return OnFlickHandLeftAsObservable(self, -1);
        }

        public static IObservable<FlickAxis> OnFlickHandLeftAsObservable(int index)
        {
            return OnFlickHandLeftAsObservable(null, index);
        }

        private static IObservable<FlickAxis> OnFlickHandLeftAsObservable(Body body, int index)
        {
            // The hand and hand-tip wrappers only pick the joint passed to OnFlickAsObservable.
            return OnFlickAsObservable(body, index, JointType.HandLeft);
        }

        //-----------------------------------------------------------------

        public static IObservable<FlickAxis> OnFlickHandRightAsObservable(this Body self)
        {
            return OnFlickHandRightAsObservable(self, -1);
        }

        public static IObservable<FlickAxis> OnFlickHandRightAsObservable(int index)
        {
            return OnFlickHandRightAsObservable(null, index);
        }

        private static IObservable<FlickAxis> OnFlickHandRightAsObservable(Body body, int index)
        {
            return OnFlickAsObservable(body, index, JointType.HandRight);
        }

        //=================================================================
        /// Hand Tip
        //-----------------------------------------------------------------

        public static IObservable<FlickAxis> OnFlickHandTipLeftAsObservable(this Body self)
        {
            return OnFlickHandTipLeftAsObservable(self, -1);
        }

        public static IObservable<FlickAxis> OnFlickHandTipLeftAsObservable(int index)
        {
            return OnFlickHandTipLeftAsObservable(null, index);
        }

        private static IObservable<FlickAxis> OnFlickHandTipLeftAsObservable(Body body, int index)
        {
            return OnFlickAsObservable(body, index, JointType.HandTipLeft);
        }

        //-----------------------------------------------------------------

        public static IObservable<FlickAxis> OnFlickHandTipRightAsObservable(this Body self)
        {
            return OnFlickHandTipRightAsObservable(self, -1);
        }

        public static IObservable<FlickAxis> OnFlickHandTipRightAsObservable(int index)
        {
            return OnFlickHandTipRightAsObservable(null, index);
        }

        private static IObservable<FlickAxis> OnFlickHandTipRightAsObservable(Body body, int index)
        {
            return OnFlickAsObservable(body, index, JointType.HandTipRight);
        }

        //=================================================================
        /// Flick
        //-----------------------------------------------------------------

        public static IObservable<FlickAxis> OnFlickAsObservable(this Body self, JointType jointType)
        {
            return OnFlickAsObservable(self, -1, jointType);
        }

        public static IObservable<FlickAxis> OnFlickAsObservable(int index, JointType jointType)
        {
            return OnFlickAsObservable(null, index, jointType);
        }

        private static IObservable<FlickAxis> OnFlickAsObservable(Body body, int index, JointType jointType)
        {
            // Results are pushed through this subject so the four direction filters below share
            // one output.
            var subject = new Subject<FlickAxis>();
            // GetFlickBufferDuration is read once here, so the window length is fixed when the
            // stream is built. Empty windows from idle periods are dropped.
            var on = OnBodyJointUpdateAsObservable(body, index, jointType)
                .Select(x => x.transform.localPosition)
                .Buffer(TimeSpan.FromMilliseconds(GetFlickBufferDuration(body)))
                .Where(xs => 0 < xs.Count);

            // on is not shared: each Subscribe below subscribes to it anew with its own buffer
            // timer, so horizontal and vertical windows need not line up. GetFlickDistance is read
            // per window, so a later SetFlickDistance applies, while the throttle duration is
            // fixed here. With defaults, x going from 350 to 100 within one 100 ms window gives
            // 250, which is above 200, so RightToLeft; that subscription then drops horizontal
            // flicks for 100 ms.
            var hr = on
                .Where(xs => Math.Abs(xs.First().x - xs.Last().x) > GetFlickDistance(body))
                .ThrottleFirst(TimeSpan.FromMilliseconds(GetFlickThrottleDuration(body)))
                .Select(xs => xs.First().x - xs.Last().x);
            // Vertical moves are not throttled, so a steady vertical motion can report a flick in
            // every window. A diagonal move can report both a horizontal and a vertical flick.
            var vr = on
                .Where(xs => Math.Abs(xs.First().y - xs.Last().y) > GetFlickDistance(body))
                .Select(xs => xs.First().y - xs.Last().y);

            // These subscriptions start now, not when the returned stream is subscribed, and the
            // subject is hot, so a caller does not receive flicks detected before it subscribes.
            hr.Where(x => 0.0f <= x)
              .Subscribe(_ => subject.OnNext(FlickAxis.RightToLeft));
            hr.Where(x => 0.0f > x)
              .Subscribe(_ => subject.OnNext(FlickAxis.LeftToRight));
            vr.Where(x => 0.0f <= x)
              .Subscribe(_ => subject.OnNext(FlickAxis.TopToBottom));
            vr.Where(x => 0.0f > x)
              .Subscribe(_ => subject.OnNext(FlickAxis.BottomToTop));

            // When body is null, the finish filter uses the requested index, so only that index
            // losing tracking ends the flick stream.
            return subject
                .TakeUntil(OnBodyTrackingFinishAfterSubscribeAsObservable(null != body ? body.index : index))
                .AsObservable();
        }

        public static float GetFlickDistance(this Body body)
        {
            // A null body or a missing key falls back to the default constant. Each getter casts
            // the stored value back to the type its setter stores: float for distance, int for the
            // durations.
            return null != body && body.thresholdMap.ContainsKey(ThresholdType.FlickDistance.ToString()) ? (float)body.thresholdMap[ThresholdType.FlickDistance.ToString()] : DEFAULT_FLICK_DISTANCE;
        }

        public static void SetFlickDistance(this Body body, float distance)
        {
            // Setters index body directly, so they need a non-null body. The buffer and throttle
            // values only affect flick streams built after the call.
            body.thresholdMap[ThresholdType.FlickDistance.ToString()] = distance;
        }

        public static int GetFlickBufferDuration(this Body body)
        {
            return null != body && body.thresholdMap.ContainsKey(ThresholdType.FlickBufferDuration.ToString()) ? (int)body.thresholdMap[ThresholdType.FlickBufferDuration.ToString()] : DEFAULT_FLICK_BUFFER_DURATION;
        }

        public static void SetFlickBufferDuration(this Body body, int bufferDuration)
        {
            body.thresholdMap[ThresholdType.FlickBufferDuration.ToString()] = bufferDuration;
        }

        public static int GetFlickThrottleDuration(this Body body)
        {
            return null != body && body.thresholdMap.ContainsKey(ThresholdType.FlickThrottleDuration.ToString()) ? (int)body.thresholdMap[ThresholdType.FlickThrottleDuration.ToString()] : DEFAULT_FLICK_THROTTLE_DURATION;
        }

        public static void SetFlickThrottleDuration(this Body body, int throttleDuration)
        {
            body.thresholdMap[ThresholdType.FlickThrottleDuration.ToString()] = throttleDuration;
        }
    }
}
