/*
 * Gives a Rect its own Canvas, so its sorting layer, order and scale are applied through that
 * canvas. Prepare appends one step that adds a canvas when none is found, and a second step that,
 * for nested canvases, turns on override sorting and copies the parent Rect's size. The static
 * factories build either a root canvas under the scene's Root object, with a camera-space canvas
 * and a screen-size scaler, or a child canvas with a given layer and order. The canvas property
 * looks up the Canvas component lazily and caches it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZennoVik.Libraries;



namespace ZennoVik
{
  namespace Assemblies
  {

    namespace Core
    {
      /** Panel
       * @brief パネルクラスです。
       * @date 2014/09/19
       * @version 1.0
       */
      public class Panel : Rect
      {

        // <summary>
        // 参照解像度X_キー
        // </summary>
        private const string I18N_KEY_REFERENCE_RESOLUTION_X = "DEFAULT_REFERENCE_RESOLUTION_X";

        // <summary>
        // 参照解像度Y_キー
        // </summary>
        private const string I18N_KEY_REFERENCE_RESOLUTION_Y = "DEFAULT_REFERENCE_RESOLUTION_Y";


        // <summary>
        // Reference
        // </summary>
        protected Canvas _canvas;

        // <summary>
        // override sorting layer name.
        // </summary>
        public override string sortingLayerName
        {
          get
          {
            // A null, empty or "Inherit" stored layer is overwritten with "Default" in the field
            // before the base getter runs, so reading this property can also change the stored
            // value.
            if( string.IsNullOrEmpty( _sortingLayerName ) ||
                "Inherit" == _sortingLayerName )
            {
              _sortingLayerName = "Default";
            }

            return base.sortingLayerName; 
          }
          set
          {
            base.sortingLayerName = value;
          }
        }

        // <summary>
        // canvas
        // </summary>
        public virtual Canvas canvas
        {
          get 
          {
            // GetComponent runs only while nothing is cached. A destroyed Canvas compares equal to
            // null under Unity's overloaded ==, so it is looked up again.
            if( null == _canvas )
            {
              _canvas = gameObject.GetComponent<Canvas>();
            }

            return _canvas; 
          }
          set
          {
            if( _canvas != value )
            {
              _canvas = value;
            }
          }
        }



        /* @brief 
         *  準備
         * @param[in] none
         * @return none
         */
        public override void Prepare()
        {
          // 親の初期化処理をする
          base.Prepare();

          // キャンバス追加
          onPrepareDelegateList.Add(
            () =>
            {
              // A canvas is added only when none is found on this GameObject.
              if( null == canvas )
              {
                AddCanvas();
              }

              return true;
            }
          );

          // 初期化
          onPrepareDelegateList.Add(
            () =>
            {
              if( null == canvas )
              {
                return false;
              }

              // Root canvases are left as they are; only nested canvases get override sorting and
              // the parent's size.
              if( !canvas.isRootCanvas )
              {
                // スケールをキャンバス分調整
                if( !canvas.overrideSorting )
                {
                  // スケールを適応するためにオーバーライド
                  canvas.overrideSorting = true;
              
                  // バグ回避
                  this.gameObject.transform.localPosition = Vector3.zero;
                }

                // 親のスケールに合わせる
                if( this.HasParent<Rect>() )
                {
                  // Copies the size of the parent Rect returned by GetParent, so the nested panel
                  // takes that size.
                  Rect parentRect = this.GetParent<Rect>();
                  this.size = parentRect.size;
                }
              }

              return true;
            }
          );
        }

        // <summary>
        // CreateRootPanel
        // </summary>
        public static GameObject CreateRootPanel( Root root = null )
        {
          // With no argument, the Root component comes from a GameObject named "Root". If there is
          // none, a ZennoVikException is thrown before anything is created.
          if( null == root )
          {
            if( null == GameObject.Find( "Root" ) )
            {
              throw new ZennoVikException( "Could not find GameObject named 'Root'." );
            }
            root = GameObject.Find( "Root" ).GetComponent<Root>();
          }

          GameObject goCanvas = new GameObject( "Canvas" );

          // The new canvas takes Root's layer and is parented with worldPositionStays false, so it
          // keeps its local transform.
          goCanvas.layer = root.gameObject.layer;
          goCanvas.transform.SetParent( root.gameObject.transform, false );

          // The Panel is added before the Canvas, so its layer is set to "Default" while the
          // GameObject has no canvas yet.
          Panel panel = goCanvas.AddComponent<Panel>();

          panel.sortingLayerName = "Default";
          
          Canvas canvas = goCanvas.AddComponent<Canvas>();
          canvas.renderMode = RenderMode.ScreenSpaceCamera;
          // The render camera is Root's child named "Camera", and a plane distance of 500 places
          // the canvas 500 units in front of it.
          canvas.worldCamera = root.gameObject.FindGameObjectInChildren( "Camera" ).GetComponent<UnityEngine.Camera>();
          canvas.planeDistance = 500.0f;

          

          CanvasScaler canvasScaler = goCanvas.AddComponent<CanvasScaler>();
          canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
          // The reference resolution comes from two I18N integer keys and falls back to 1536 by
          // 2272 when they are absent.
          canvasScaler.referenceResolution = new Vector2( I18N.GetInt( I18N_KEY_REFERENCE_RESOLUTION_X, 1536 ),
                                                          I18N.GetInt( I18N_KEY_REFERENCE_RESOLUTION_Y, 2272 ) );
          canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
          canvasScaler.referencePixelsPerUnit = 100.0f;

          return goCanvas;
        }

        // <summary>
        // CreatePanel
        // </summary>
        public static GameObject CreatePanel( GameObject parent, string sortingLayerName, int sortingOrder = 0 )
        {
          // The GameObject's name is "Canvas" followed by the layer, so for example layer "UI"
          // gives "CanvasUI".
          GameObject goCanvas = new GameObject( "Canvas{0}".Sprintf( sortingLayerName ) );

          goCanvas.layer = parent.layer;
          goCanvas.transform.SetParent( parent.transform, false);

          Panel panel = goCanvas.AddComponent<Panel>();
          // The backing fields are set directly rather than through the properties. The Canvas
          // then gets the same layer and order, so panel and canvas start out matching.
          panel._sortingLayerName = sortingLayerName;
          panel._sortingOrder  = sortingOrder;

          Canvas canvas = goCanvas.AddComponent<Canvas>();
          canvas.overrideSorting = true;
          canvas.sortingLayerName = sortingLayerName;
          canvas.sortingOrder = sortingOrder;

          return goCanvas;
        }

        // <summary>
        // ApplySorting
        // </summary>
        protected override internal void ApplySorting()
        {
          // This panel's layer and order are copied onto its canvas before the base sorting step
          // runs. With no canvas, only the base step runs.
          if( null != canvas )
          {
            canvas.sortingLayerName = this.sortingLayerName;
            canvas.sortingOrder = this.sortingOrder;
          }

          base.ApplySorting();
        }

        // <summary>
        // ApplyScale
        // </summary>
        protected override internal void ApplyScale()
        {
          // Root canvases, and panels where no canvas is found, skip the base scaling entirely.
          if( null != canvas &&
              !canvas.isRootCanvas )
          {
            base.ApplyScale();
          }
        }

        // <summary>
        // AddCanvas
        // </summary>
        protected Canvas AddCanvas()
        {
          // Override sorting lets a nested canvas sort by its own layer and order rather than by
          // its parent canvas's.
          Canvas canvas = this.gameObject.AddComponentOnce<Canvas>();
          canvas.overrideSorting = true;
          canvas.sortingLayerName = this.sortingLayerName;
          canvas.sortingOrder = this.sortingOrder;

          return canvas;
        }
      }
    }
  }
}
