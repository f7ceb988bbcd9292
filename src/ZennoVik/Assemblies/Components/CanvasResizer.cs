/*
 * Adjusts the reference resolution of a child canvas's CanvasScaler during the Prepare stage of
 * Base startup. Prepare queues two delegates. The first fetches the child object with its Canvas
 * and CanvasScaler and applies any override resolution. The second waits frame by frame until all
 * three are present, then takes the long and short sides from I18N values, orients them to the
 * screen and sets the match mode.
 */
using ZennoVik.Libraries;

using UnityEngine;
using UnityEngine.UI;

namespace ZennoVik.Assemblies.Components {
    public class CanvasResizer : Base {
        // ----- Constants ----- //
        private const string L10N_KEY_CANVAS_SIZE_LONG_SIDE = "CanvasSizeLongSide";
        private const string L10N_KEY_CANVAS_SIZE_SHORT_SIDE = "CanvasSizeShortSide";

        // ----- Variables ----- //
        private GameObject _goCanvas;
        private Canvas _canvas;
        private CanvasScaler _canvasScaler;
        /// <summary>
        /// Zero until the first resize, so the first ResizeCanvas call goes ahead unless the
        /// reference resolution is itself zero.
        /// </summary>
        private Vector2 _cachedReferenceResolution = Vector2.zero;
        /// <summary>
        /// Zero means no override, since InitializeCanvasComponents applies it only when its
        /// squared length is greater than 1.
        /// </summary>
        private Vector2 _overrideReferenceResolution = Vector2.zero;

        // ----- Proeprt ----- //
        public GameObject goCanvas {
            get {
                return _goCanvas;
            }

            set {
                if (_goCanvas != value) {
                    _goCanvas = value;
                }
            }
        }


        public Canvas canvas {
            get {
                return _canvas;
            }

            set {
                if (_canvas != value) {
                    _canvas = value;
                }
            }
        }


        public CanvasScaler canvasScaler {
            get {
                return _canvasScaler;
            }

            set {
                if (_canvasScaler != value) {
                    _canvasScaler = value;
                }
            }
        }


        public Vector2 cachedReferenceResolution {
            get {
                return _cachedReferenceResolution;
            } set {
                if (_cachedReferenceResolution != value) {
                    _cachedReferenceResolution = value;
                }
            }
        }


        public Vector2 overrideReferenceResolution {
            get {
                return _overrideReferenceResolution;
            } set {
                if (_overrideReferenceResolution != value) {
                    _overrideReferenceResolution = value;
                }
            }
        }


        // ----- Methods ----- //
        public override void Prepare() {
            base.Prepare();

            // Initialize canvas components
            onPrepareDelegateList.Add(() => {
                // Runs once and reports done even when no Canvas child is found.
                InitializeCanvasComponents();
                return true;
            });

            // Resize
            onPrepareDelegateList.Add(() => {
                // Returning false makes Base.Start call this again on the next frame. The first
                // delegate never looks again, so only the public setters can fill in a missing
                // object or component, and until then startup waits here.
                if (null == goCanvas || null == canvas || null == canvasScaler) {
                    return false;
                }

                ResizeCanvas();
                return true;
            });
        }


        private void InitializeCanvasComponents() {
            // The component lookups return null when the found object lacks them.
            goCanvas = gameObject.FindGameObjectInChildren("Canvas");
            if (null != goCanvas) {
                canvas = goCanvas.GetComponent<Canvas>();
                canvasScaler = goCanvas.GetComponent<CanvasScaler>();

                // An override of (1080, 1920) has a squared length far above 1 and replaces the
                // scaler's reference resolution, while the zero default is skipped. A CanvasScaler
                // must exist on the object for this assignment.
                if (overrideReferenceResolution.sqrMagnitude > 1.0) {
                    canvasScaler.referenceResolution = overrideReferenceResolution;
                }
            }
        }


        private void ResizeCanvas() {
            // Variables for convenience
            if (cachedReferenceResolution == canvasScaler.referenceResolution) {
                return;
            }

            cachedReferenceResolution = canvasScaler.referenceResolution;
            // For a 1080x1920 reference, 1920 is passed for the long side and 1080 for the short
            // side.
            float longSide = I18N.GetFloat(L10N_KEY_CANVAS_SIZE_LONG_SIDE, Mathf.Max(cachedReferenceResolution.x, cachedReferenceResolution.y));
            float shortSide = I18N.GetFloat(L10N_KEY_CANVAS_SIZE_SHORT_SIDE, Mathf.Min(cachedReferenceResolution.x, cachedReferenceResolution.y));

            // Horizontal or Vertical
            if (Screen.width > Screen.height) {
                // A screen wider than it is tall puts the long side horizontal; the else branch,
                // for portrait or square screens, puts it vertical.
                canvasScaler.referenceResolution = new Vector2(longSide, shortSide);
            } else {
                canvasScaler.referenceResolution = new Vector2(shortSide, longSide);
            }

            // ratio is (H*refX)/(W*refY), which compares the screen's height-to-width with the
            // reference's. Above 1 the screen is relatively taller, so the scaler matches height
            // (1); otherwise it matches width (0). Example: reference 1920x1080 on a 1920x1200
            // screen gives 1200*1920/(1920*1080) ≈ 1.11, so height; on a 2400x1080 screen it gives
            // 0.8, so width.
            float ratio = ((float)Screen.height * canvasScaler.referenceResolution.x) / ((float)Screen.width * canvasScaler.referenceResolution.y);
            if (ratio > 1.0f) {
                canvasScaler.matchWidthOrHeight = 1;
            } else {
                canvasScaler.matchWidthOrHeight = 0;
            }
        }
    }
}
