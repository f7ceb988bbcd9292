/*
 * Drives a native Android web view through a Java manager object and exposes it as a singleton
 * component. Awake sizes the view to the root's screen dimension at the origin. The public methods
 * cache size, position and visibility on the C# side and forward each change through
 * AndroidJavaObject.Call. Native events come back through the bridge methods, which turn them into
 * calls on the optional onLoadComplete, onLoadFailure and onReceiveCustomScheme delegates.
 */
using ZennoVik.Assemblies.Core;
using System;
using UnityEngine;

namespace ZennoVik.Libraries
{
    public class WebView : SingletonMonoBehaviour<WebView>
    {
        public delegate void OnLoadCompleteDelegate();
        /// <summary>
        /// Receives the numeric code and the message that OnLoadFailure parses from the native
        /// error string.
        /// </summary>
        public delegate void OnLoadFailureDelegate(int code, string message);
        public delegate void OnReceiveCustomSchemeDelegate(string url);

        #region Lifecycle Methods

        public override void Awake()
        {
            base.Awake();

            // Gives the GameObject a fixed name, replacing the type-based
            // "ZennoVik.Libraries.WebView" the singleton base uses when it creates one, so it can
            // be addressed by name.
            this.name = "WebView";

            // Runs init with the screen size before the first setDimension call; both values are
            // truncated to int.
            this._Install(ZennoVik.Assemblies.Core.Root.currentRoot.screenDimension);
            this.SetDimension(ZennoVik.Assemblies.Core.Root.currentRoot.screenDimension, Vector2.zero);
        }

        #endregion

        #region Public Methods

        public static bool IsInstalled()
        {
            // Reads the static field directly, so unlike instance it never creates the component.
            return (null != WebView._instance);
        }

        public void Load(string url, bool shouldCacheClear = false)
        {
            this._Load(url, shouldCacheClear);
        }

        public void LoadByKey(string key, bool shouldCacheClear = false)
        {
            this._LoadByKey(key, shouldCacheClear);
        }

        public void SetSize(Vector2 size)
        {
            this.SetDimension(size, this._position);
        }

        public void SetSizeX(float sizeX)
        {
            // Keeps the cached height: a size of (800, 600) followed by SetSizeX(400) sends (400,
            // 600).
            this.SetSize(new Vector2(sizeX, this._size.y));
        }

        public void SetSizeY(float sizeY)
        {
            this.SetSize(new Vector2(this._size.x, sizeY));
        }

        public void SetPosition(Vector2 position)
        {
            this.SetDimension(this._size, position);
        }

        public void SetPositionX(float positionX)
        {
            this.SetPosition(new Vector2(positionX, this._position.y));
        }

        public void SetPositionY(float positionY)
        {
            this.SetPosition(new Vector2(this._position.x, positionY));
        }

        /// <summary>
        /// Every size and position setter ends here, so _size and _position always mirror the last
        /// values sent to the native view.
        /// </summary>
        public void SetDimension(Vector2 size, Vector2 position)
        {
            this._size = size;
            this._position = position;

            this._SetDimension(size, position);
        }

        public void SetCustomScheme(string customScheme)
        {
            this._SetCustomScheme(customScheme);
        }

        public void Show()
        {
            this.visibility = true;

            this._SetVisibility(true);
        }

        public void Hide(bool clearInstance = false)
        {
            this.visibility = false;

            this._SetVisibility(false);

            // The callback is cleared before the blank page loads, so a completion reported for
            // that blank load finds no handler from the previous caller.
            if (clearInstance)
            {
                // インスタンスをクリア
                this._onLoadComplete = null;

                // 空のページをロード
                this.Load("about:blank");
            }
        }

        public bool IsVisible()
        {
            return this.visibility;
        }

        #endregion

        #region Field Property

        private bool _visibility = false;
        public bool visibility
        {
            get
            {
                return this._visibility;
            }
            private set
            {
                if (this._visibility != value)
                {
                    this._visibility = value;
                }
            }
        }

        public OnLoadCompleteDelegate onLoadComplete
        {
            get
            {
                return this._onLoadComplete;
            }
            set { this._onLoadComplete = value; }
        }
        private OnLoadCompleteDelegate _onLoadComplete = null;

        public OnLoadFailureDelegate onLoadFailure
        {
            get
            {
                return this._onLoadFailure;
            }
            set { this._onLoadFailure = value; }
        }
        private OnLoadFailureDelegate _onLoadFailure = null;

        public OnReceiveCustomSchemeDelegate onReceiveCustomScheme
        {
            get
            {
                return this._onReceiveCustomScheme;
            }
            set { this._onReceiveCustomScheme = value; }
        }
        private OnReceiveCustomSchemeDelegate _onReceiveCustomScheme = null;

        #endregion

        #region Private Methods

        private UnityEngine.AndroidJavaObject _oWebViewManager;
        public UnityEngine.AndroidJavaObject oWebViewManager
        {
            get
            {
                // Created lazily on first use; later reads reuse the same Java object.
                if (null == this._oWebViewManager)
                {
                    this._oWebViewManager = new AndroidJavaObject("tv.zennovik.lib.unity.webview.Manager");
                }
                return this._oWebViewManager;
            }
            set
            {
                if (this._oWebViewManager != value)
                {
                    this._oWebViewManager = value;
                }
            }
        }
        private Vector2 _size = Vector2.zero;
        private Vector2 _position = Vector2.zero;

        private void _Install(Vector2 screenSize)
        {
            this.oWebViewManager.Call("init", new object[]
            {
                (int)screenSize.x, (int)screenSize.y,
            });
        }

        private void _Load(string url, bool shouldCacheClear = false)
        {
            this.oWebViewManager.Call("load", new object[]
            {
                url,
                shouldCacheClear,
            });
        }

        private void _LoadByKey(string key, bool shouldCacheClear = false)
        {
            this.oWebViewManager.Call("loadByKey", new object[]
            {
                key,
                shouldCacheClear,
            });
        }

        private void _SetVisibility(bool visibility)
        {
            this.oWebViewManager.Call("setVisibility", new object[]
            {
                visibility,
            });
        }

        private void _SetDimension(Vector2 size, Vector2 position)
        {
            // The int casts truncate fractional values toward zero, so 320.9 becomes 320.
            this.oWebViewManager.Call("setDimension", new object[]
            {
                (int)size.x, (int)size.y,
                (int)position.x, (int)position.y
            });
        }

        private void _SetCustomScheme(string customScheme)
        {
            this.oWebViewManager.Call("setCustomScheme", new object[]
            {
                customScheme,
            });
        }

        #endregion

        #region Bridge Methods

        /// <summary>
        /// [Bridge] onLoadComplete
        /// </summary>
        public void OnLoadComplete()
        {
            // Bridge methods only forward events; when no delegate is assigned, the event is
            // ignored.
            if (this.onLoadComplete != null)
            {
                this.onLoadComplete();
            }
        }

        /// <summary>
        /// [Bridge] onLoadFailure
        /// </summary>
        /// <param name="error">Error messages.[error code (\t) description (\t) failing URL]</param>
        public void OnLoadFailure(string error)
        {
            if (this.onLoadFailure != null)
            {
                // Expects tab-separated text, and empty fields are dropped, so "404\t\tNot found"
                // still yields code 404 and message "Not found". Anything after the second field,
                // such as the failing URL, is ignored.
                string[] info = error.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);

                // With fewer than two non-empty fields, the failure delegate is not called at all.
                if (info.Length >= 2)
                {
                    int code = 0;
                    // A non-numeric first field leaves code at 0 rather than failing.
                    int.TryParse(info[0], out code);

                    string message = info[1];

                    this.onLoadFailure(code, message);
                }
            }
        }

        public void OnReceiveCustomScheme(string url)
        {
            if (this.onReceiveCustomScheme != null)
            {
                this.onReceiveCustomScheme(url);
            }
        }

        #endregion
    }
}
