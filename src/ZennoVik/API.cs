/*
 * Client for the service's HTTP endpoints. It registers this device, registers and removes a
 * token, and loads advertise and announcement data. Every URL comes from CreateURL, which picks
 * the protocol and host by build type and fills in the locale. The device and token calls wrap
 * ObservableHTTP in a Subject and turn the JSON replies into Response through
 * CreateResponseInstance. The advertise and announcement calls use callback-based HTTP.GET and
 * pass back the parsed dictionary as it is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Libraries;
using UnityEngine;
using UniRx;

namespace ZennoVik
{
	namespace Utilities
	{
		public class API
		{
			/// <summary>
			/// CreateURL replaces the {locale} placeholder in each of these paths before a request
			/// is sent.
			/// </summary>
			private const string API_URI_USER_DEVICE_REGISTER	= "/{locale}/common/set/user/device/register";
			private const string API_URI_USER_TOKEN_REGISTER	= "/{locale}/common/set/user/token/register";
			private const string API_URI_USER_TOKEN_REMOVE	= "/{locale}/common/set/user/token/remove";
			private const string API_URI_GET_ADVERTISE	= "/{locale}/common/get/application/link";
			private const string API_URI_GET_ANNOUNCEMENT	= "/{locale}/common/get/announcement";
			/// <summary>
			/// These are public so Application.RegisterNotification can poll the id key. In this
			/// class both keys are written only after a successful device registration.
			/// </summary>
			public const string PLAYER_PREF_KEY_USER_DEVICE_ID = "ZennoVik.Utilities.API.userDeviceId";
			public const string PLAYER_PREF_KEY_USER_DEVICE_HASH = "ZennoVik.Utilities.API.userDeviceHash";

			/// <summary>
			/// CreateResponseInstance fills these fields. foundCount and outputCount stay 0 when
			/// the reply lacks them.
			/// </summary>
			public class Response
			{
				public bool result { get; set; }
				public long outputTimestamp { get; set; }
				public int foundCount { get; set; }
				public int outputCount { get; set; }
			}

			/// <summary>
			/// Debug builds use plain http and the staging host, and release builds use https and
			/// the other host.
			/// </summary>
			private static string API_PROTOCOL {
				get {
					return (Debug.isDebugBuild ? "http" : "https");
				}
			}

			private static string API_BASE_DOMAIN {
				get {
					return (Debug.isDebugBuild ? "api.stage.service.example" : "api.service.example");
				}
			}

			protected static string CreateURL( string path )
			{
				return string.Format( "{0}://{1}{2}", API_PROTOCOL, API_BASE_DOMAIN, path.Replace( "{locale}", I18N.currentLocale.ToString() ) );
			}
			/// <summary>
			/// The subscription ignores the reply, so the stored id and hash are the only lasting
			/// effect.
			/// </summary>
			public static void RegisterUserDevice()
			{
				RegisterUserDeviceAsObservable().Subscribe();
			}
			
			/// <summary>
			/// A Subject forwards only what arrives after someone subscribes, so callers should
			/// subscribe to the returned stream at once. It sends one OnNext or one OnError, and
			/// never OnCompleted.
			/// </summary>
			public static IObservable<Response> RegisterUserDeviceAsObservable()
			{
				Subject<Response> publisher = new Subject<Response>();
				// The same hash value is sent and then stored, so the saved hash always matches
				// the registered one.
				var hash = DeviceUtil.CreateDeviceHash();
				ObservableHTTP.Get( CreateURL( API_URI_USER_DEVICE_REGISTER ), new Dictionary<string,object> { { "hash", hash } }, null, true, 30, 3 ).Subscribe(
					(responseText) => {
						var json = MiniJSON.Json.Deserialize( responseText ) as IDictionary;
						var userDeviceJson = json["user_device"] as IDictionary;
						// MiniJSON boxes integers as long, and unboxing straight to int would
						// throw, which is why there are two casts. An id above int.MaxValue wraps.
						PreviewLabs.PlayerPrefs.SetInt( PLAYER_PREF_KEY_USER_DEVICE_ID, (int)((long)userDeviceJson["id"]) );
						PreviewLabs.PlayerPrefs.SetString( PLAYER_PREF_KEY_USER_DEVICE_HASH, hash );
						// Flush runs before OnNext, so the id is already written when any
						// subscriber hears of success.
						PreviewLabs.PlayerPrefs.Flush();
						publisher.OnNext( CreateResponseInstance( json ) );
					},
					(e) => {
						publisher.OnError( e );
					}
				);
				
				return publisher.AsObservable();
			}

			public static void RegisterUserToken( string token )
			{
				RegisterUserTokenAsObservable( token ).Subscribe();
			}
			public static IObservable<Response> RegisterUserTokenAsObservable( string token )
			{
				Subject<Response> publisher = new Subject<Response>();
				// Same pattern as device registration, but this is a POST, and the reply text is
				// parsed through the string overload of CreateResponseInstance.
				ObservableHTTP.Post( CreateURL( API_URI_USER_TOKEN_REGISTER ), new Dictionary<string,object> { { "token", token } }, null, true, 30, 3 ).Subscribe(
					(responseText) => {
						publisher.OnNext( CreateResponseInstance( responseText ) );
					},
					(e) => {
						publisher.OnError( e );
					}
				);
				
				return publisher.AsObservable();
			}

			public static void RemoveUserToken( string token )
			{
				RemoveUserTokenAsObservable( token ).Subscribe();
			}
			public static IObservable<Response> RemoveUserTokenAsObservable( string token )
			{
				Subject<Response> publisher = new Subject<Response>();
				ObservableHTTP.Post( CreateURL( API_URI_USER_TOKEN_REMOVE ), new Dictionary<string,object> { { "token", token } }, null, true, 30, 3 ).Subscribe(
					(responseText) => {
						publisher.OnNext( CreateResponseInstance( responseText ) );
					},
					(e) => {
						publisher.OnError( e );
					}
				);
				
				return publisher.AsObservable();
			}

			#region Advertise
			public delegate void OnSuccessLoadAdvertise( IDictionary json );
			public delegate void OnFailureLoadAdvertise();

			public static void GetAdvertise( OnSuccessLoadAdvertise onSuccessLoadAdvertise, OnFailureLoadAdvertise onFailureLoadAdvertise )
			{
				GetAdvertise( onSuccessLoadAdvertise, onFailureLoadAdvertise, -1 );
			}

			public static void GetAdvertise( OnSuccessLoadAdvertise onSuccessLoadAdvertise, OnFailureLoadAdvertise onFailureLoadAdvertise, int type )
			{
				var url = CreateURL( API_URI_GET_ADVERTISE );
				HTTP.OnSuccessDelegate onSuccessLoadAdvertiseDelegate = (string responseText, Dictionary<string, string> responseHeaders) => {
					// `as IDictionary` gives null for a body that is not a JSON object, and the
					// callback then receives that null.
					var json = MiniJSON.Json.Deserialize( responseText ) as IDictionary;
					onSuccessLoadAdvertise( json );
				};
				HTTP.OnFailureDelegate onFailureLoadAdvertiseDelegate = (HTTP.ErrorCode errorCode, string errorMessage) => {
					Debug.LogError( "An error occured! [" + errorCode + ": " + errorMessage + "]" );
					onFailureLoadAdvertise();
				};
				// A type of 2 is sent as "2". Any negative type, such as the default -1, is sent
				// as an empty string.
				HTTP.GET( url, new Dictionary<string, object>(){ { "type", type < 0 ? string.Empty : type.ToString() } }, null, true, 30, 3, onSuccessLoadAdvertiseDelegate, null, onFailureLoadAdvertiseDelegate );
			}
			#endregion

			#region Announcement
			public delegate void OnSuccessLoadAnnouncement( IDictionary json );
			public delegate void OnFailureLoadAnnouncement();
			
			public static void GetAnnouncement( OnSuccessLoadAnnouncement onSuccessLoadAnnouncement, OnFailureLoadAnnouncement onFailureLoadAnnouncement )
			{
				GetAnnouncement( onSuccessLoadAnnouncement, onFailureLoadAnnouncement, -1 );
			}
			
			public static void GetAnnouncement( OnSuccessLoadAnnouncement onSuccessLoadAnnouncement, OnFailureLoadAnnouncement onFailureLoadAnnouncement, int type )
			{
				var url = CreateURL( API_URI_GET_ANNOUNCEMENT );
				HTTP.OnSuccessDelegate onSuccessLoadAnnouncementDelegate = (string responseText, Dictionary<string, string> responseHeaders) => {
					var json = MiniJSON.Json.Deserialize( responseText ) as IDictionary;
					onSuccessLoadAnnouncement( json );
				};
				HTTP.OnFailureDelegate onFailureLoadAnnouncementDelegate = (HTTP.ErrorCode errorCode, string errorMessage) => {
					Debug.LogError( "An error occured! [" + errorCode + ": " + errorMessage + "]" );
					onFailureLoadAnnouncement();
				};
				// 0 > type is the same test as type < 0 in GetAdvertise, so negatives again mean
				// an empty type parameter.
				HTTP.GET( url, new Dictionary<string, object>(){ { "type", 0 > type ? string.Empty : type.ToString() } }, null, true, 30, 3, onSuccessLoadAnnouncementDelegate, null, onFailureLoadAnnouncementDelegate );
			}
			#endregion

			private static Response CreateResponseInstance( string jsonText )
			{
				return CreateResponseInstance( MiniJSON.Json.Deserialize( jsonText ) as IDictionary );
			}

			private static Response CreateResponseInstance( IDictionary json )
			{
				var instance = new Response();
				// result and output_timestamp are required. If either is missing or has another
				// type, the cast throws.
				instance.result = (bool)json["result"];
				instance.outputTimestamp = (long)json["output_timestamp"];
				// The counts are optional. Like the id, they are unboxed as long and then narrowed
				// to int.
				if( json.Contains( "found_count" ) )
					instance.foundCount = (int)((long)json["found_count"]);
				if( json.Contains( "output_count" ) )
					instance.outputCount = (int)((long)json["output_count"]);
				return instance;
			}
		}
	}
}
