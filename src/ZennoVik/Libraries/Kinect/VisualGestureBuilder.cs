/*
 * Keeps gesture callback registrations next to one Body. Three string-keyed dictionaries hold
 * lists of callback records: discrete detections, continuous progress and continuous completion,
 * and each record carries its own threshold. The maps and the body sit behind read-write
 * properties whose setters replace the whole reference, so code holding an old dictionary does not
 * see additions made after a swap. The lifecycle overrides pass straight through to Base, and
 * Perform waits on the base coroutine before it finishes.
 */
namespace ZennoVik.Libraries.Kinect
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using Windows.Kinect;

    public class VisualGestureBuilder : Base
    {
        /// <summary>
        /// Discrete callbacks get the body, a detection flag and a confidence. Continuous ones get
        /// the body and one progress value: the current one while in progress, the peek one on
        /// completion.
        /// </summary>
        public delegate void OnDiscreteGestureDetectedDelegate(Body body, bool status, float confidence);
        public delegate void OnContinuousGestureProgressDelegate(Body body, float currentProgress);
        public delegate void OnContinuousGestureCompleteDelegate(Body body, float peekProgress);

        /// <summary>
        /// These records are structs, so an element read from one of the lists is a copy. Setting
        /// isDetected on it changes nothing stored until the copy is written back into the list by
        /// index.
        /// </summary>
        public struct OnDiscreteGestureDetected
        {
            public OnDiscreteGestureDetectedDelegate onDetecting;
            public OnDiscreteGestureDetectedDelegate onDetectStart;
            public OnDiscreteGestureDetectedDelegate onDetectEnd;
            public float threshold;
            public bool isDetected;
        };

        public struct OnContinuousGestureProgress
        {
            public OnContinuousGestureProgressDelegate onProgress;
            public float threshold;
        };

        public struct OnContinuousGestureComplete
        {
            public OnContinuousGestureCompleteDelegate onComplete;
            public float threshold;
            public float peek;
        };

        private sealed class VisualGestureBuilderFrameArrivedEventArgs
        {
        }

        private Body _body;
        /// <summary>
        /// All three maps are created when the component is constructed, so they are never null
        /// unless a property setter assigns null.
        /// </summary>
        private Dictionary<string, List<OnDiscreteGestureDetected>> _onDiscreteGestureDetectedMap = new Dictionary<string, List<OnDiscreteGestureDetected>>();
        private Dictionary<string, List<OnContinuousGestureProgress>> _onContinuousGestureProgressMap = new Dictionary<string, List<OnContinuousGestureProgress>>();
        private Dictionary<string, List<OnContinuousGestureComplete>> _onContinuousGestureCompleteMap = new Dictionary<string, List<OnContinuousGestureComplete>>();

        public Dictionary<string, List<OnDiscreteGestureDetected>> onDiscreteGestureDetectedMap
        {
            get
            {
                return _onDiscreteGestureDetectedMap;
            }

            set
            {
                _onDiscreteGestureDetectedMap = value;
            }
        }

        public Dictionary<string, List<OnContinuousGestureProgress>> onContinuousGestureProgressMap
        {
            get
            {
                return _onContinuousGestureProgressMap;
            }

            set
            {
                _onContinuousGestureProgressMap = value;
            }
        }

        public Dictionary<string, List<OnContinuousGestureComplete>> onContinuousGestureCompleteMap
        {
            get
            {
                return _onContinuousGestureCompleteMap;
            }

            set
            {
                _onContinuousGestureCompleteMap = value;
            }
        }

        public Body body
        {
            get
            {
                return _body;
            }

            set
            {
                _body = value;
            }
        }

        public override void Awake()
        {
            base.Awake();
        }

        public override void Prepare()
        {
            base.Prepare();
        }

        public override IEnumerator Perform()
        {
            // Yielding the Coroutine returned by StartCoroutine suspends this coroutine until the
            // base Perform has run to its end.
            yield return StartCoroutine(base.Perform());
        }

        public IEnumerator LoadDatabase(string databaseName)
        {
            yield break;
        }

        public IEnumerator UnloadDatabase(string databaseName)
        {
            yield break;
        }

        private void OnGestureFrameArrived(object sender, VisualGestureBuilderFrameArrivedEventArgs e)
        {
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
