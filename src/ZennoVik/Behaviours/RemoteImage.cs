/*
 * Attaches to an assembly that implements IAssemblyRawImage and fills its Image component from one
 * of four sources: an inline base64 data URI, a local file URL, a remote image URL, or a JSON API
 * whose response a caller-supplied delegate turns into a data URI. AddComponentTo picks the source
 * kind from the string prefix, or uses RemoteAPI when a parser is given, and stores the source
 * before it sets loadType. Start waits for loadType to leave None, then LoadImageCoroutine waits
 * for the matching source to be filled and dispatches to its loader. Each loader ends by calling
 * the success or the failure delegate, each only if it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using UnityEngine;
using UniRx;

// ----------------------------------------------------------------------
// @ RemoteImage
// ----------------------------------------------------------------------
namespace ZennoVik.Behaviours {
	[DisallowMultipleComponent]
	public class RemoteImage : Base<RemoteImage> {

		#region --- External ---------------------------------------------
		public enum LoadType {
			None,
			Direct,
			LocalPath,
			RemoteURL,
			RemoteAPI
		}

		public delegate void OnLoadSucceedDelegate();
		/// <summary>
		/// errorCode is None for base64 decoding and API parse failures, ServerError for any error
		/// from the local-path or remote-URL request, timeouts included, and the HTTP layer's own
		/// code when a RemoteAPI request fails.
		/// </summary>
		public delegate void OnLoadFailureDelegate( HTTP.ErrorCode errorCode, string errorMessage);
		/// <summary>
		/// Receives the deserialized JSON response, which is null when it is not a JSON object, and
		/// returns a data URI; a null or empty return counts as a failure.
		/// </summary>
		public delegate string ParseAPIResultDelegate( IDictionary json );
		#endregion

		#region --- Internal ---------------------------------------------
		/// <summary>
		/// Applied through UniRx Timeout to the local-path and remote-URL requests only; the
		/// RemoteAPI path passes its own arguments to HTTP.GET.
		/// </summary>
		private const int REQUEST_TIMEOUT_SECONDS = 10;
		#endregion

		#region --- Private Instance Variables ---------------------------
		/// <summary>
		/// Stays None until _AddComponentTo assigns it, and Start waits in its loop for as long as
		/// it does.
		/// </summary>
		private LoadType _loadType;
		private string _dataURI = string.Empty;
		private string _localPath = string.Empty;
		private string _remoteURL = string.Empty;
		private ZennoVik.Assemblies.Core.Image _image;
		private Dictionary<string, object> _requestParameterDict;
		private OnLoadSucceedDelegate _onLoadSucceedDelegate;
		private OnLoadFailureDelegate _onLoadFailureDelegate;
		private ParseAPIResultDelegate _parseAPIResultDelegate;
		#endregion

		#region --- Properties -------------------------------------------
		public LoadType loadType { 
			get {
				return _loadType; 
			}
			set {
				if ( _loadType != value ) {
					_loadType = value;
				}
			}
		}

		/// <summary>
		/// Fetches the Image component from the assembly on first use and caches it; while the
		/// lookup returns null, each read tries again.
		/// </summary>
		private ZennoVik.Assemblies.Core.Image image { 
			get {
				if ( null == _image ) {
					_image = assembly.GetComponent<ZennoVik.Assemblies.Core.Image>();
				}
				return _image; 
			}
		}

		public string dataURI {
			get {
				return _dataURI; 
			}
			set {
				if ( _dataURI != value ) {
					_dataURI = value;
				}
			}
		}

		public string localPath {
			get {
				return _localPath; 
			}
			set {
				_localPath = value;
			}
		}

		public string remoteURL {
			get {
				return _remoteURL; 
			}
			set {
				if ( _remoteURL != value ) {
					_remoteURL = value;
				}
			}
		}

		public Dictionary<string, object> requestParameterDict {
			get {
				return _requestParameterDict; 
			}
			set {
				if ( _requestParameterDict != value ) {
					_requestParameterDict = value;
				}
			}
		}

		public OnLoadSucceedDelegate onLoadSucceedDelegate {
			get {
				return _onLoadSucceedDelegate; 
			}
			set {
				_onLoadSucceedDelegate = value;
			}
		}

		public OnLoadFailureDelegate onLoadFailureDelegate {
			get {
				return _onLoadFailureDelegate; 
			}
			set {
				_onLoadFailureDelegate = value;
			}
		}

		public ParseAPIResultDelegate parseAPIResultDelegate {
			get {
				return _parseAPIResultDelegate; 
			}
			set {
				_parseAPIResultDelegate = value;
			}
		}

		#endregion
		
		#region --- Class Operations -------------------------------------
		/// <summary>
		/// Adds the component to.
		/// </summary>
		/// <returns>The component to.</returns>
		/// <param name="assembly">assembly.</param>
		/// <param name="image">Image.</param>
		public static RemoteImage AddComponentTo (Assemblies.Core.Base assembly, string image, Dictionary<string, object> requestParameterDict = null, OnLoadSucceedDelegate onLoadSucceedDelegate = null, OnLoadFailureDelegate onLoadFailureDelegate = null) {
			
			LoadType type = LoadType.None;
			if( image.StartsWith( "data:", StringComparison.OrdinalIgnoreCase ) ) {
				type = LoadType.Direct;
			} else if( image.StartsWith( "file:", StringComparison.OrdinalIgnoreCase ) ) {
				type = LoadType.LocalPath;
			} else {
				type = LoadType.RemoteURL;
			}
			return _AddComponentTo( assembly, type, image, requestParameterDict, null, onLoadSucceedDelegate, onLoadFailureDelegate );
		}

		/// <summary>
		/// Adds the component to.
		/// </summary>
		/// <returns>The component to.</returns>
		/// <param name="assembly">assembly.</param>
		/// <param name="remoteURL">Remote URL.</param>
		public static RemoteImage AddComponentTo (Assemblies.Core.Base assembly, string remoteURL, Dictionary<string, object> requestParameterDict, ParseAPIResultDelegate callback, OnLoadSucceedDelegate onLoadSucceedDelegate = null, OnLoadFailureDelegate onLoadFailureDelegate = null) {
			// Passing a parser selects RemoteAPI whatever prefix the URL has.
			return _AddComponentTo( assembly, LoadType.RemoteAPI, remoteURL, requestParameterDict, callback, onLoadSucceedDelegate, onLoadFailureDelegate );
		}

		/// <summary>
		/// Adds the component to.
		/// </summary>
		/// <returns>The component to.</returns>
		/// <param name="assembly">assembly.</param>
		/// <param name="loadType">Load type.</param>
		/// <param name="image">Image.</param>
		private static RemoteImage _AddComponentTo (Assemblies.Core.Base assembly, LoadType loadType, string image, Dictionary<string, object> requestParameterDict, ParseAPIResultDelegate callback, OnLoadSucceedDelegate onLoadSucceedDelegate = null, OnLoadFailureDelegate onLoadFailureDelegate = null) {
			// Checked before AddComponent, so a wrong assembly type leaves no component behind.
			if( ! (assembly is IAssemblyRawImage) ) {
				throw new ZennoVikException("Assembly is not instance of `RawImage`");
			}
			RemoteImage __remoteImage = assembly.gameObject.AddComponent<RemoteImage>();
			__remoteImage.assembly = assembly;
			__remoteImage.parseAPIResultDelegate = callback;
			// RemoteURL and RemoteAPI share the remoteURL field; LoadType.None stores nothing.
			switch( loadType ) {
				case LoadType.Direct:		__remoteImage.dataURI = image;		break;
				case LoadType.LocalPath:	__remoteImage.localPath = image;	break;
				case LoadType.RemoteURL:	__remoteImage.remoteURL = image;	break;
				case LoadType.RemoteAPI:	__remoteImage.remoteURL = image;	break;
			}
			if( null != requestParameterDict ) {
				__remoteImage.requestParameterDict = requestParameterDict;
			}
			if( null != onLoadSucceedDelegate ) {
				__remoteImage.onLoadSucceedDelegate = onLoadSucceedDelegate;
			}
			if( null != onLoadFailureDelegate ) {
				__remoteImage.onLoadFailureDelegate = onLoadFailureDelegate;
			}
			// Assigned last so that, by the time Start sees a type other than None, the source
			// string, parameters and delegates are already in place.
			__remoteImage.loadType = loadType;
			return __remoteImage;
		}
		#endregion

		#region --- UnityCallback ----------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		public override IEnumerator Start() {
			if (null == image ) {
				Destroy( this );
			}
			// Polls once per frame until a load type is assigned, then starts the load and hands
			// over to the base Start coroutine.
			while( LoadType.None == loadType ) {
				yield return null;
			}
			LoadImage();
			yield return StartCoroutine( base.Start() );
		}
		#endregion
		
		#region --- Instance Operations ----------------------------------
		public void LoadImage() {
			StartCoroutine( LoadImageCoroutine() );
		}
		#endregion
		#region --- Private Instance Operations ----------------------------------
		IEnumerator LoadImageCoroutine() {
			// Each case waits frame by frame until its own source is non-empty, and RemoteAPI also
			// until a parser is set; a type of None matches no case and the coroutine ends at
			// once.
			switch( loadType ) {
				case LoadType.Direct: {
					while( string.IsNullOrEmpty( dataURI ) ) {
						yield return null;
					}
					LoadImageByDirect();
				} break;
				case LoadType.LocalPath: {
					while( string.IsNullOrEmpty( localPath ) ) {
						yield return null;
					}
					LoadImageByLocalPath();
				} break;
				case LoadType.RemoteURL: {
					while( string.IsNullOrEmpty( remoteURL ) ) {
						yield return null;
					}
					LoadImageByRemoteURL();
				} break;
				case LoadType.RemoteAPI: {
					while( string.IsNullOrEmpty( remoteURL ) || null == parseAPIResultDelegate ) {
						yield return null;
					}
					LoadImageByRemoteAPI();
				} break;
			}
		}

		private void LoadImageByDirect() {
			if( string.IsNullOrEmpty( dataURI ) ) {
				return;
			}
			LoadImageByDataURI( dataURI );
		}

		private void LoadImageByDataURI( string uri ) {
			// Strips only a png, jpg or jpeg base64 prefix. Other media types keep their prefix,
			// and FromBase64String then throws a FormatException, which is reported through the
			// failure delegate.
			byte[] imageBytes;
			try {
				imageBytes = System.Convert.FromBase64String( System.Text.RegularExpressions.Regex.Replace( uri, "^data:image/(png|jpe?g);base64,", string.Empty ) );
			} catch( FormatException e ) {
				if( null != onLoadFailureDelegate ) {
					onLoadFailureDelegate( HTTP.ErrorCode.None, e.Message );
				}
				return;
			}
			// Reached only when decoding succeeded; the success delegate runs after the bytes are
			// handed to ResourceLoader.
			ResourceLoader.instance.LoadImage( image, imageBytes );
			if( null != onLoadSucceedDelegate ) {
				onLoadSucceedDelegate();
			}
		}
		
		private void LoadImageByLocalPath() {
			StartCoroutine( LoadImageByLocalPathCoroutine() );
		}
		
		/// <summary>
		/// The request runs through the subscription, so the coroutine reaches yield break straight
		/// away; AddTo(this) disposes the subscription when this component's GameObject is
		/// destroyed.
		/// </summary>
		private IEnumerator LoadImageByLocalPathCoroutine() {
			// Timeout turns a request still pending after REQUEST_TIMEOUT_SECONDS into a
			// TimeoutException on the error callback, which reports it as ServerError.
			ObservableWWW.GetWWW(localPath)
				.Timeout(TimeSpan.FromSeconds(REQUEST_TIMEOUT_SECONDS))
				.Subscribe(
					x => {
						ResourceLoader.instance.LoadImage( image, x.texture );
						if( null != onLoadSucceedDelegate ) {
							onLoadSucceedDelegate();
						}
					},
					e => {
						if( null != onLoadFailureDelegate ) {
							onLoadFailureDelegate( HTTP.ErrorCode.ServerError, e.Message );
						}
					}
				).AddTo(this);
			yield break;
		}
		
		private void LoadImageByRemoteURL() {
			StartCoroutine( LoadImageByRemoteURLCoroutine() );
		}
		
		private IEnumerator LoadImageByRemoteURLCoroutine() {
			// The result of HTTP.CreateQueryString for _requestParameterDict is appended directly
			// to remoteURL; success and failure are reported the same way as in the local-path
			// load.
			ObservableWWW.GetWWW(remoteURL + HTTP.CreateQueryString( _requestParameterDict, true ) )
				.Timeout(TimeSpan.FromSeconds(REQUEST_TIMEOUT_SECONDS))
				.Subscribe(
					x => {
						ResourceLoader.instance.LoadImage( image, x.texture );
						if( null != onLoadSucceedDelegate ) {
							onLoadSucceedDelegate();
						}
					},
					e => {
						if( null != onLoadFailureDelegate ) {
							onLoadFailureDelegate( HTTP.ErrorCode.ServerError, e.Message );
						}
					}
				).AddTo(this);
			yield break;
		}

		private void LoadImageByRemoteAPI() {
			HTTP.OnSuccessDelegate onSuccess = (string responseText, Dictionary<string, string> responseHeaders) => {
				// as IDictionary yields null when the deserialized value is not a JSON object, and
				// that null still reaches the parser.
				IDictionary result = MiniJSON.Json.Deserialize( responseText ) as IDictionary;
				var text = parseAPIResultDelegate( result );

				// A null or empty string from the parser is reported with ErrorCode.None, and
				// nothing is decoded.
				if( string.IsNullOrEmpty( text ) ) {
					if( null != onLoadFailureDelegate ) {
						onLoadFailureDelegate( HTTP.ErrorCode.None, "Failure parse DataURI." );
					}
					return;
				}
				// The same decoding as the Direct path.
				LoadImageByDataURI( text );
			};
			
			// Passes the request's own error code and message through unchanged.
			HTTP.OnFailureDelegate onFailure = (HTTP.ErrorCode errorCode, string errorMessage) => {
				
				if( null != onLoadFailureDelegate ) {
					onLoadFailureDelegate( errorCode, errorMessage );
				}
			};

			HTTP.GET( remoteURL, _requestParameterDict, null, true, 30f, 3, onSuccess, null, onFailure );
		}
		#endregion
	}
}
