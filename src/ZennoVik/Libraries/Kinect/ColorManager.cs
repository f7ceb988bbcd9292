/*
 * Keeps a color texture and its byte data, and applies that texture and a mirror setting to a
 * viewer GameObject. The viewer is either a Renderer with a material or a raw-image Image.
 * SetViewer must run before either flip property changes, because SetTextureFlip reads _viewer
 * without checking it. Capture raises shouldCapture for one frame, waits for the end of that
 * frame, and then hands a pixel snapshot to a BackgroundWorker. When that worker completes, the
 * caller's callback receives the data and a file path.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Application = UnityEngine.Application;
using Windows.Kinect;

namespace ZennoVik.Libraries.Kinect
{
	public class ColorManager : Base<ColorManager>
	{
		#region Definitions
		/// <summary>
		/// Everything the capture worker needs, passed as the RunWorkerAsync argument: the target
		/// file path, the output size, a pixel snapshot and the callback.
		/// </summary>
		private struct BackgroundWorkerParameter_Capture
		{
			public string temporaryFilePath;
			public Vector2 size;
			public OnCompleteCaptureDelegate onComplete;
			public Color32[] colors;
		}

		/// <summary>
		/// The completion handler casts e.Result to this type, so the worker's result must be set
		/// as this struct.
		/// </summary>
		private struct BackgroundWorkerResult_Capture
		{
			public string temporaryFilePath;
			public byte[] data;
			public OnCompleteCaptureDelegate onComplete;
		}

		private enum BackgroundWorkerState
		{
			None,
			Running,
			Completed,
			Callbacked
		};

		public enum Flip
		{
			Normal,
			Reverse
		};

		public delegate void OnCreateTexture(byte[] data, int width, int height);

		public delegate void OnUpdateTexture(byte[] data, int width, int height);

		public delegate void OnDeleteTexture(byte[] data, int width, int height);

		public delegate void OnCompleteCaptureDelegate(byte[] data, string temporaryFilePath);
		#endregion

		#region Private Variables
		private OnCreateTexture _onCreateTexture = null;
		private OnUpdateTexture _onUpdateTexture = null;
		private OnDeleteTexture _onDeleteTexture = null;

		private bool _shouldCapture = false;
		private bool _shouldDisplay = false;
        private Flip _flipHorizontal = Flip.Normal;
        private Flip _flipVertical = Flip.Normal;

        /// <summary>
        /// Looked up first by horizontal and then by vertical flip; a -1 component mirrors that
        /// axis, so Reverse horizontal with Normal vertical gives (-1, 1).
        /// </summary>
        static private Dictionary<Flip, Dictionary<Flip, Vector2>> textureFlipMap = new Dictionary<Flip, Dictionary<Flip, Vector2>>
		{
			{
				Flip.Normal, new Dictionary<Flip, Vector2>
		        {
					{Flip.Normal, new Vector2(1, 1)},
			        {Flip.Reverse, new Vector2(1, -1)}
		        }
			},
			{
				Flip.Reverse, new Dictionary<Flip, Vector2>
				{
					{Flip.Normal, new Vector2(-1, 1)},
					{Flip.Reverse, new Vector2(-1, -1)}
				}
			},
		};
		#endregion

		#region Public Variables
		public OnCreateTexture onCreateTexture { get { return _onCreateTexture; } }

		public OnUpdateTexture onUpdateTexture { get { return _onUpdateTexture; } }

		public OnDeleteTexture onDeleteTexture { get { return _onDeleteTexture; } }

		/// <summary>
		/// Stores the value only when it changes and has no other effect; CaptureCoroutine saves
		/// and restores it around a capture.
		/// </summary>
		public bool shouldCapture
		{
			get { return _shouldCapture; }
			set
			{
				if (_shouldCapture != value)
				{
					_shouldCapture = value;
				}
			}
		}

		public bool shouldDisplay
		{
			get { return _shouldDisplay; }
			set { _shouldDisplay = value; }
		}

		/// <summary>
		/// A new value is pushed to the viewer at once, and assigning the current value does
		/// nothing.
		/// </summary>
		public Flip flipHorizontal
		{
			get { return _flipHorizontal; }
			set {
				if (_flipHorizontal != value)
				{
					_flipHorizontal = value;
					SetTextureFlip();
				}
			}
		}

		public Flip flipVertical
		{
			get { return _flipVertical; }
			set {
				if (_flipVertical != value)
				{
					_flipVertical = value;
					SetTextureFlip();
				}
			}
		}

        /// <summary>
        /// Static, so every ColorManager instance shares this flag.
        /// </summary>
        static private bool _installed = false;
        static public bool installed
        {
            get { return _installed; }
            set
            {
                if (_installed != value)
                {
                    _installed = value;
                }
            }
        }

		private GameObject _viewer = null;

		private int _width = 0;
		private int _height = 0;

		private Texture2D _texture = null;
		private byte[] _data;

        private Vector2 _colorCanvasScaleRatio = Vector2.zero;

        public Camera positionConvertCamera = null;

		public int width { get { return _width; } set { if (_width != value) { _width = value; } } }
		public int height { get { return _height; } set { if (_height != value) { _height = value; } } }

		public Texture2D texture { get { return _texture; } set { _texture = value; } }
		public byte[] data { get { return _data; } set { _data = value; } }

        public Vector2 colorCanvasScaleRatio { get { return _colorCanvasScaleRatio; } set { if (_colorCanvasScaleRatio != value) { _colorCanvasScaleRatio = value; } } }
		#endregion

		#region Public Functions
        /// <summary>
        /// Checks HasComponent before GetComponent, and throws unless the viewer carries a Base
        /// component that also implements IColorViewer.
        /// </summary>
        public void SetViewer(GameObject viewer)
        {
            if (!viewer.HasComponent<Base>() || !(viewer.GetComponent<Base>() is IColorViewer))
            {
                throw new ZennoVikException("Viewer instance does not implements `ZennoVik.Libraries.Kinect.IColorViewer`.");
            }

            _viewer = viewer;
        }

		/// <summary>
		/// Writes both fields directly, skipping the property equality checks, so the flip is
		/// reapplied once even if nothing changed.
		/// </summary>
		public void SetTextureFlip(Flip horizontal, Flip vertical)
		{
			_flipHorizontal = horizontal;
			_flipVertical = vertical;

			SetTextureFlip();
		}

        public void Start()
        {
        }

        public void Update()
		{

		}

		public Vector3 MapCameraPointToLocalPosition(CameraSpacePoint cameraSpacePoint)
		{
            return new Vector3();
        }

        public override void OnDestroy()
		{
			base.OnDestroy();
		}
		#endregion

		#region Capture Functions
		/// <summary>
		/// Returns at once; the callback runs later, when the background worker completes.
		/// </summary>
		public void Capture(OnCompleteCaptureDelegate callback, Vector2? size = null)
		{
			StartCoroutine(CaptureCoroutine(callback, size));
		}

		private IEnumerator CaptureCoroutine(OnCompleteCaptureDelegate callback, Vector2? size = null)
		{
			// The old flag is kept so the temporary true lasts only until the end of the frame.
			bool originalShouldCapture = shouldCapture;
			shouldCapture = true;

            // Waiting for the end of the frame lets that frame render with shouldCapture set
            // before the pixels are read.
            yield return new WaitForEndOfFrame();

			shouldCapture = originalShouldCapture;

			// With no size given, 1920 by 1080 is used.
			if (size == null)
			{
                size = new Vector2(1920, 1080);
			}

			backgroundWorker_Capture = new BackgroundWorker();
			backgroundWorker_Capture.DoWork += BackgroundWorker_Capture_DoWork;
			backgroundWorker_Capture.RunWorkerCompleted += BackgroundWorker_Capture_RunWorkerCompleted;
			// The file name combines the persistent data path with a millisecond timestamp and
			// .png. GetPixels32 runs here on the main thread, so the worker receives a plain color
			// array instead of the texture.
			backgroundWorker_Capture.RunWorkerAsync(new BackgroundWorkerParameter_Capture
			{
				temporaryFilePath = Path.Combine(Application.persistentDataPath, StringExtension.Sprintf("{0}.png", System.DateTime.Now.ToString("yyyyMMddHHmmssfff"))),
				size = size.Value,
				colors = texture.GetPixels32(),
				onComplete = callback
			});

			yield break;
		}

		private BackgroundWorker backgroundWorker_Capture;
		private void BackgroundWorker_Capture_DoWork(object sender, DoWorkEventArgs e)
		{
		}

		/// <summary>
		/// Unpacks the worker's result and passes its data and file path to the callback stored in
		/// it.
		/// </summary>
		private void BackgroundWorker_Capture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			BackgroundWorkerResult_Capture result = (BackgroundWorkerResult_Capture)e.Result;
			result.onComplete(result.data, result.temporaryFilePath);
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Both checks are independent, so a viewer with both a Renderer material and a raw-image
		/// Image gets the texture through both routes.
		/// </summary>
		private void SetTexture()
		{
			if (_viewer.HasComponent<Renderer>() && null != _viewer.GetComponent<Renderer>().material)
			{
				_viewer.GetComponent<Renderer>().material.mainTexture = texture;
			}
			if (_viewer.HasComponent<ZennoVik.Assemblies.Core.Image>())
			{

				if (_viewer.GetComponent<ZennoVik.Assemblies.Core.Image>() is IAssemblyRawImage)
				{
					SingletonMonoBehaviour<ResourceLoader>.instance.LoadImage(_viewer.GetComponent<ZennoVik.Assemblies.Core.Image>(), texture);
				}
			}
		}

		/// <summary>
		/// A Renderer material gets the map's scale on _MainTex. A raw image gets a uvRect whose
		/// width and height are that scale, with x and y left at 0, so (-1, 1) gives width -1 and
		/// mirrors horizontally.
		/// </summary>
		private void SetTextureFlip()
		{
			if (_viewer.HasComponent<Renderer>() && null != _viewer.GetComponent<Renderer>().material)
			{
				_viewer.GetComponent<Renderer>().material.SetTextureScale("_MainTex", textureFlipMap[flipHorizontal][flipVertical]);
			}
			if (_viewer.HasComponent<ZennoVik.Assemblies.Core.Image>())
			{

				if (_viewer.GetComponent<ZennoVik.Assemblies.Core.Image>() is IAssemblyRawImage) {
					_viewer.GetComponent<ZennoVik.Assemblies.Core.Image>().uiRawImage.uvRect = new UnityEngine.Rect
					{
						width = textureFlipMap[flipHorizontal][flipVertical].x,
						height = textureFlipMap[flipHorizontal][flipVertical].y,
					};
				}
			}
		}

		/// <summary>
		/// Returns null when no viewer is set. Otherwise it prefers the Renderer material, falls
		/// back to the raw image's material, and returns null if neither is present. Because of the
		/// else-if, only one source is ever used.
		/// </summary>
		private Material GetRenderMaterial()
		{
			if (null == _viewer)
			{
				return null;
			}

			if (_viewer.HasComponent<Renderer>() && null != _viewer.GetComponent<Renderer>().material)
			{
				return _viewer.GetComponent<Renderer>().material;
			}
			else if (_viewer.HasComponent<ZennoVik.Assemblies.Core.Image>())
			{
				if (_viewer.GetComponent<ZennoVik.Assemblies.Core.Image>() is IAssemblyRawImage)
				{
					return _viewer.GetComponent<ZennoVik.Assemblies.Core.Image>().uiRawImage.material;
				}
			}

			return null;
		}
		#endregion
	}
}
