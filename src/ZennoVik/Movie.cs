/*
 * Wraps a MediaPlayerCtrl component that it adds to this Image's GameObject, so a movie can be
 * loaded from one of three sources and played onto it. Playback events are exposed as UniRx
 * streams. The three source properties are mutually exclusive: setting one to a non-empty value
 * clears the other two, and DeterminateMoviePath uses the first one that is non-empty. Prepare
 * appends steps that create the player, point it at this GameObject, call Load once a source
 * exists and then wait for readiness. Load wires the player callbacks that feed the event subjects
 * and toggle canDestroy, and the playback methods and OnDestroy all use the player that Prepare
 * created.
 */
using UnityEngine;
using ZennoVik.Libraries;
using static ZennoVik.Utilities.IO;
using System;
using System.Text.RegularExpressions;

using UniRx;



namespace ZennoVik
{
  
  namespace Assemblies
  {
    
    namespace Core
    {
      
      /** Movie
       * @brief ムービークラスです。
       * @date 2014/09/19
       * @version 1.0
       */
      public class Movie : Image, IAssemblyRawImage
      {
        
        // <summary>
        // Reference
        // </summary>
        private MediaPlayerCtrl _emtMediaPlayerControl;



        // <summary>
        // _skipWaitForLoadMovie
        // </summary>
        [SerializeField]
        private bool _skipWaitForLoadMovie;

        // <summary>
        // _autoPlayOnLoad
        // </summary>
        [SerializeField]
        private bool _autoPlayOnLoad;

        // <summary>
        // _movieNameInStreamingAssets
        // </summary>
        [SerializeField]
        private string _movieNameInStreamingAssets = String.Empty;

        // <summary>
        // _movieNameInPersistentData
        // </summary>
        [SerializeField]
        private string _movieNameInPersistentData = String.Empty;

        // <summary>
        // _movieURL
        // </summary>
        [SerializeField]
        private string _movieURL = String.Empty;
        
        // <summary>
        // movieNameInStreamingAssets
        // </summary>
        public string movieNameInStreamingAssets
        {
          get
          {
            return _movieNameInStreamingAssets;
          }
          set
          {
            if( _movieNameInStreamingAssets != value )
            {
              _movieNameInStreamingAssets = value;
              // A null or empty value clears only this source and leaves the other two as they
              // are, so DeterminateMoviePath may then pick one of those instead.
              if( !string.IsNullOrEmpty( value ) )
              {
                _movieURL = string.Empty;
                _movieNameInPersistentData = string.Empty;
                if( Application.isPlaying && null != _emtMediaPlayerControl )
                {
                  // In play mode a changed source reloads at once when the player exists; otherwise
                  // only the fields change and loading waits for Prepare.
                  Load();
                }
              }
            }
          }
        }

        // <summary>
        // movieNameInPersistentData
        // </summary>
        public string movieNameInPersistentData
        {
          get
          {
            return _movieNameInPersistentData;
          }
          set
          {
            if( _movieNameInPersistentData != value )
            {
              _movieNameInPersistentData = value;
              // This follows the same rule as movieNameInStreamingAssets: a non-empty name wipes
              // the URL and the streaming-assets name, and it reloads only in play mode once the
              // player exists.
              if( !string.IsNullOrEmpty( value ) )
              {
                _movieURL = string.Empty;
                _movieNameInStreamingAssets = string.Empty;
                if( Application.isPlaying && null != _emtMediaPlayerControl )
                {
                  Load();
                }
              }
            }
          }
        }

        // <summary>
        // movieURL
        // </summary>
        public string movieURL
        {
          get
          {
            return _movieURL;
          }
          set
          {
            if( _movieURL != value )
            {
              _movieURL = value;
              // A non-empty URL clears both file names. After that, DeterminateMoviePath reaches
              // the URL branch only because those names are empty.
              if( !string.IsNullOrEmpty( value ) )
              {
                _movieNameInStreamingAssets = string.Empty;
                _movieNameInPersistentData = string.Empty;
                if( Application.isPlaying && null != _emtMediaPlayerControl )
                {
                  Load();
                }
              }
            }
          }
        }

        // <summary>
        // skipWaitForLoadMovie
        // </summary>
        public bool skipWaitForLoadMovie
        {
          get
          {
            return _skipWaitForLoadMovie;
          }
          set
          {
            if( _skipWaitForLoadMovie != value )
            {
              _skipWaitForLoadMovie = value;
            }
          }
        }

        // <summary>
        // autoPlayOnLoad
        // </summary>
        public bool autoPlayOnLoad
        {
          get
          {
            return _autoPlayOnLoad;
          }
          set
          {
            if( _autoPlayOnLoad != value )
            {
              _autoPlayOnLoad = value;
            }
          }
        }

        // <summary>
        // _rpCanDestroy
        // </summary>
        private ReactiveProperty<bool> _rpCanDestroy = new ReactiveProperty<bool>( true );

        // <summary>
        // canDestroy
        // </summary>
        public bool canDestroy
        {
          get
          {
            return _rpCanDestroy.Value;
          } 
          set
          {
            if( value != _rpCanDestroy.Value )
            {
              // Writing through the ReactiveProperty pushes the new value to its subscribers, and
              // OnCanDestroyAsObservable passes on only the true values.
              _rpCanDestroy.Value = value;
            }
          } 
        }

        // <summary>
        // _onMovieReadyObserver
        // </summary>
        private Subject<Unit> _onMovieReadyObserver = new Subject<Unit>();

        // <summary>
        // _onMovieFirstFrameReadyObserver
        // </summary>
        private Subject<Unit> _onMovieFirstFrameReadyObserver = new Subject<Unit>();

        // <summary>
        // _onMovieStartObserver
        // </summary>
        private Subject<Unit> _onMovieStartObserver = new Subject<Unit>();

        // <summary>
        // _onMovieFinishObserver
        // </summary>
        private Subject<Unit> _onMovieFinishObserver = new Subject<Unit>();

        // 再生準備ができきたかのフラグ
        private bool _isReadyToPlay;
        

        /* @brief 
         *  準備
         * @param[in] none
         * @return none
         */
        public override void Prepare()
        {
          // 画像読込待ちはスキップ
          skipWaitForLoadImage = true;

          // 親の準備処理を行う
          base.Prepare();

          // ビデオコンポーネント生成
          onPrepareDelegateList.Add(
            () =>
            {
              // Each run of this step adds a new MediaPlayerCtrl to the GameObject. The later
              // steps, Load and the playback methods all use the reference stored here.
              InitializeMovieComponent();

              return true;
            }
          );

          // 転送先マテリアル設定
          onPrepareDelegateList.Add(
            () =>
            {
              // This step returns false until InitializeMovieComponent has stored the player.
              if( null == _emtMediaPlayerControl )
              {
                return false;
              }

              // Sets the player's m_TargetMaterial to a one-element array that holds this
              // GameObject, which also carries the image.
              _emtMediaPlayerControl.m_TargetMaterial = new GameObject[] { this.gameObject };
              
              return true;
            }
          );



          onPrepareDelegateList.Add(
            () =>
            {
              // With no source and no skip flag, this step returns false, so preparation holds
              // here until a source property is set. With the skip flag, it passes even when no
              // source exists.
              if( !skipWaitForLoadMovie &&
                  string.IsNullOrEmpty( movieNameInStreamingAssets ) &&
                  string.IsNullOrEmpty( movieNameInPersistentData ) &&
                  string.IsNullOrEmpty( movieURL ) )
              {
                return false;
              }

              if( autoPlayOnLoad )
              {
                // Subscribes once, when this step passes; the first-frame callback in Load also calls
                // Play when auto play is set.
                this.OnMovieReadyAsObservable().Subscribe( 
                  ( _ ) =>
                  {
                    Play();
                  }
                );
              }

              // When skipWaitForLoadMovie is set, Prepare never calls Load. Loading then happens
              // only through a source setter in play mode or an explicit Load call.
              if( !skipWaitForLoadMovie )
              {
                Load();
              }

              return true;
            }
          );



          onPrepareDelegateList.Add(
            () =>
            {
              // _isReadyToPlay becomes true only in the OnReady callback that Load wires up. This
              // step therefore keeps returning false until the movie has loaded, unless the skip
              // flag is set.
              if( !skipWaitForLoadMovie && !_isReadyToPlay )
              {
                return false;
              }

              return true;
            }
          );
        }

        // <summary>
        // InitializeMovieComponent
        // </summary>
        private void InitializeMovieComponent()
        {
          _emtMediaPlayerControl = this.gameObject.AddComponent<MediaPlayerCtrl>();
        }

        // <summary>
        // Load
        // </summary>
        public void Load()
        {
          // 破棄を防ぐ
          canDestroy = false;
          // Load needs the player that Prepare created, because every line below dereferences it.
          // canDestroy stays false from here until the first frame arrives. The ready flag is
          // reset so the last Prepare step waits for this particular load.
          _isReadyToPlay = false;

          // Playback is left to Play, which the auto-play paths or the caller invoke. Each Load
          // assigns the three callbacks below with =, not +=, so they replace the ones from an
          // earlier load.
          _emtMediaPlayerControl.m_bAutoPlay = false;

          // 動画ロード完了通知
          _emtMediaPlayerControl.OnReady = 
            () =>
            {
              _isReadyToPlay = true;

              // Prepare's auto-play subscription listens on this stream.
              _onMovieReadyObserver.OnNext( Unit.Default );
            };

          // 動画の最初のフレーム完了通知
          _emtMediaPlayerControl.OnVideoFirstFrameReady =
            () =>
            {
              if( null != uiRawImage.texture )
              {
                // When the raw image already has a texture, that texture is handed to
                // ResourceLoader.LoadImage for this object.
                ResourceLoader.instance.LoadImage( this, uiRawImage.texture );
              }

              _onMovieFirstFrameReadyObserver.OnNext( Unit.Default );

              // 自動で再生
              if( autoPlayOnLoad )
              {
                // This runs before canDestroy is set back to true, so destruction stays blocked
                // until the first frame has arrived and any auto-play has been started.
                Play();
              }

              // 破棄を許可する
              canDestroy = true;
            };

          // 再生完了通知
          _emtMediaPlayerControl.OnEnd = 
            () =>
            {
              // OnEnd feeds only the finish stream and leaves canDestroy and the ready flag
              // unchanged.
              _onMovieFinishObserver.OnNext( Unit.Default );
            };


          // 動画ロードを実施
          _emtMediaPlayerControl.Load( this.DeterminateMoviePath() );
        }

        // <summary>
        // Play
        // </summary>
        public void Play()
        {
          _emtMediaPlayerControl.Play();

          // The start event is emitted straight after the player's Play call returns, without
          // waiting for any callback from the player.
          _onMovieStartObserver.OnNext( Unit.Default );
        }

        // <summary>
        // Stop
        // </summary>
        public void Stop()
        {
          _emtMediaPlayerControl.Stop();
        }

        // <summary>
        // Pause
        // </summary>
        public void Pause()
        {
          _emtMediaPlayerControl.Pause();
        }

        // <summary>
        // Resume
        // </summary>
        public void Resume()
        {
          // Resume calls the same player method as Play, but it emits nothing on the start stream.
          _emtMediaPlayerControl.Play();
        }

        // <summary>
        // SetVolume
        // </summary>
        public void SetVolume( float volume )
        {
          _emtMediaPlayerControl.SetVolume( volume );
        }

        // <summary>
        // OnCanDestroyAsObservable
        // </summary>
        public IObservable<bool> OnCanDestroyAsObservable()
        {
          // A ReactiveProperty replays its current value to each new subscriber. Subscribing while
          // canDestroy is true therefore fires at once, and false values are filtered out.
          return _rpCanDestroy.Where( x => x );
        }

        // <summary>
        // OnMovieReadyAsObservable
        // </summary>
        public IObservable<Unit> OnMovieReadyAsObservable()
        {
          // AsObservable hides the Subject, so callers can subscribe but cannot push events.
          return _onMovieReadyObserver.AsObservable();
        }

        // <summary>
        // OnMovieFirstFrameReadyAsObservable
        // </summary>
        public IObservable<Unit> OnMovieFirstFrameReadyAsObservable()
        {
          return _onMovieFirstFrameReadyObserver.AsObservable();
        }

        // <summary>
        // OnMovieStartAsObservable
        // </summary>
        public IObservable<Unit> OnMovieStartAsObservable()
        {
          return _onMovieStartObserver.AsObservable();
        }

        // <summary>
        // OnMovieFinishAsObservable
        // </summary>
        public IObservable<Unit> OnMovieFinishAsObservable()
        {
          return _onMovieFinishObserver.AsObservable();
        }

        /* @brief 
         *  破棄時に呼ばれます。
         * @param[in] none
         * @return none
         */
        public override void OnDestroy()
        {
          base.OnDestroy();

          // Completing the ready, start and finish subjects ends their subscriptions, including
          // the auto-play subscription made in Prepare.
          _onMovieReadyObserver.OnCompleted();
          _onMovieStartObserver.OnCompleted();
          _onMovieFinishObserver.OnCompleted();

          // The player is stopped before the raw images and then its own component are destroyed
          // below.
          Stop();

          if( null != uiRawImage )
          {
            // Texture and material are detached before the RawImage component is destroyed.
            uiRawImage.texture = null;
            uiRawImage.material = null;
            GameObject.Destroy( uiRawImage );
          }

          if( null != ksRawImage )
          {
            GameObject.Destroy( ksRawImage );
          }

          GameObject.Destroy( _emtMediaPlayerControl );
        }

        // <summary>
        // DeterminateMoviePath
        // </summary>
        private string DeterminateMoviePath()
        {
          // Sources are checked in a fixed order: streaming assets, then persistent data, then
          // URL. The setters keep only one of them set, but the serialized fields edited in the
          // inspector may hold several.
          string moviePath = String.Empty;

          if( !string.IsNullOrEmpty( movieNameInStreamingAssets ) )
          {
            moviePath = Path.CombineAll( "MovieTextures", movieNameInStreamingAssets );

            // .mp4 is appended only when the path does not already end with it. For example, a
            // name "intro" becomes the combined path ending in "intro.mp4", while "intro.mp4"
            // stays as it is.
            if( !Regex.IsMatch( moviePath, @"\.mp4$" ) )
            {
              moviePath = "{0}.mp4".Sprintf( moviePath );
            }
          }
          else if( !string.IsNullOrEmpty( movieNameInPersistentData ) )
          {
            moviePath = Path.CombineAll( Application.persistentDataPath, "MovieTextures", movieNameInPersistentData );

            if( !Regex.IsMatch( moviePath, @"://" ) )
            {
              moviePath = "file://{0}".Sprintf( moviePath );
            }

            if( !Regex.IsMatch( moviePath, @"\.mp4$" ) )
            {
              moviePath = "{0}.mp4".Sprintf( moviePath );
            }
          }
          else if( !string.IsNullOrEmpty( movieURL ) )
          {
            // A URL is used as given, with no scheme or extension added.
            moviePath = movieURL;
          }

          if( string.IsNullOrEmpty( moviePath ) )
          {
            // When all three sources are empty, this throws, so a Load without any source fails
            // here before the player's Load is reached.
            throw new ZennoVikException( "Could not determinate Movie path." );
          }

          return moviePath;
        }
      }
    }
  }
}
