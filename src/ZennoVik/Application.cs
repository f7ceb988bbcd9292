/*
 * Gives app-wide helpers. It caches Unity's storage paths as static strings, opens URLs after
 * filling in the locale, and runs a coroutine that sets up GCM registration once the device id is
 * stored.
 */
using System.Collections;
using ZennoVik.Libraries;
using UnityEngine;

namespace ZennoVik
{
	namespace Utilities
	{
		public class Application
		{
			public const int MARKET_TYPE			= 1;
			public const int MARKET_API_VERSION		= 2;
			public const int PLATFORM_TYPE 			= 1;
			public const string DEVICE_HASH_KEY 	= "YOUR_DEVICE_HASH_KEY";

			/// <summary>
			/// These are read once when the type is initialised. InitializeStaticField reads the
			/// same four Unity properties again.
			/// </summary>
			public static string dataPath				= UnityEngine.Application.dataPath;
			public static string persistentDataPath	= UnityEngine.Application.persistentDataPath;
			public static string streamingAssetsPath	= UnityEngine.Application.streamingAssetsPath;
			public static string temporaryCachePath	= UnityEngine.Application.temporaryCachePath;

			public static void InitializeStaticField()
			{
				dataPath			= UnityEngine.Application.dataPath;
				persistentDataPath	= UnityEngine.Application.persistentDataPath;
				streamingAssetsPath	= UnityEngine.Application.streamingAssetsPath;
				temporaryCachePath	= UnityEngine.Application.temporaryCachePath;
			}

			public static void OpenURL( string url )
			{
				OpenURL( url, null );
			}
			/// <summary>
			/// Null URLs are passed on unchanged, and only non-null ones get {locale} replaced
			/// before NativeDevice.OpenURL.
			/// </summary>
			public static void OpenURL( string url1, string url2 )
			{
				if( url1 != null ) url1 = url1.Replace( "{locale}", I18N.currentLocale.ToString() );
				if( url2 != null ) url2 = url2.Replace( "{locale}", I18N.currentLocale.ToString() );
				NativeDevice.OpenURL( url1, url2 );
			}

			public static IEnumerator RegisterNotification()
			{
				// The device id is 0 until API.RegisterUserDeviceAsObservable stores it, so this
				// coroutine yields every frame until that registration has succeeded.
				while( PreviewLabs.PlayerPrefs.GetInt( Utilities.API.PLAYER_PREF_KEY_USER_DEVICE_ID, 0 ) == 0 )
				{
					yield return 0;
				}
				
				// The handlers are set before Register, so a registration id reported by Register
				// reaches API.RegisterUserToken, and an unregistration reaches
				// API.RemoveUserToken.
				GCM.instance.onRegistered = (string registrationId) => {
					ZennoVik.Utilities.API.RegisterUserToken( registrationId );
				};
				GCM.instance.onUnregistered = (string registrationId) => {
					ZennoVik.Utilities.API.RemoveUserToken( registrationId );
				};
				
				GCM.instance.Register( "YOUR_GCM_SENDER_ID" );

				yield break;
			}
		}
	}
}
