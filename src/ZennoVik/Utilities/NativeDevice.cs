/*
 * Static bridges to Android Java code, mostly one CallStatic each. Device and application details,
 * free storage, URL opening, intent extras and an LED toggle go to Java classes looked up by name.
 * A storage-permission check calls the app's UnityPlayerNativeActivity. Results come straight back
 * from the Java side with no conversion or caching.
 */
using UnityEngine;
using ZennoVik.Settings;

namespace ZennoVik.Utilities{
	public class NativeDevice{
		/// <summary>
		/// Result code the permission request reports back (Android's PackageManager values).
		/// </summary>
		public enum RequestPermissionResult {
			GRANTED = 0,
			DENIED = -1,
		}

		/// <summary>
		/// Each read creates a new AndroidJavaClass for the Java class, and the setter discards its
		/// value.
		/// </summary>
		private static AndroidJavaClass deviceUtil {
			get { return new AndroidJavaClass("tv.zennovik.lib.unity.deviceutil.Manager"); }
			set {}
		}

		private static AndroidJavaClass led{
			get { return new AndroidJavaClass("tv.zennovik.lib.unity.led.Manager"); }
			set {}
		}

		public static string GetUniqueInstallationIdentifier(){
			return deviceUtil.CallStatic<string>("getUniqueInstallationIdentifier");
		}

		public static string GetDeviceName(){
			return deviceUtil.CallStatic<string>("getDeviceName");
		}

		public static long GetAvailableStorageSize(){
			return deviceUtil.CallStatic<long>("getAvailableStorageSize");
		}

		public static string GetApplicationIdentifier(){
			return deviceUtil.CallStatic<string>("getApplicationIdentifier");
		}

		public static string GetApplicationVersionLogical(){
			return deviceUtil.CallStatic<string>("getApplicationVersionLogical");
		}

		public static string GetApplicationVersionPhysical(){
			return deviceUtil.CallStatic<string>("getApplicationVersionPhysical");
		}

		/// <summary>
		/// Both URLs are handed to the Java openURL, and the returned bool is whatever that method
		/// reports.
		/// </summary>
		public static bool OpenURL(string url1, string url2){
			return deviceUtil.CallStatic<bool>("openURL", url1, url2);
		}

		public static void LightOn(){
			led.CallStatic("toggleLED", true);
		}

		public static void LightOff(){
			led.CallStatic("toggleLED", false);
		}

		/// <summary>
		/// extraKey and clearExtra go to the Java getter unchanged. The Boolean and Int versions
		/// follow the same pattern.
		/// </summary>
		public static string GetIntentExtraString(string extraKey, bool clearExtra = false){
			return deviceUtil.CallStatic<string>("getIntentExtraString", extraKey, clearExtra);
		}

		public static bool GetIntentExtraBoolean(string extraKey, bool clearExtra = false){
			return deviceUtil.CallStatic<bool>("getIntentExtraBoolean", extraKey, clearExtra);
		}

		public static int GetIntentExtraInt(string extraKey, bool clearExtra = false){
			return deviceUtil.CallStatic<int>("getIntentExtraInt", extraKey, clearExtra);
		}

		public static bool IsEnabledStoragePermission(bool showRequestPermissionDialog=false){
			// The class name is the Google Play package name from ProjectSetting plus
			// ".UnityPlayerNativeActivity". The wrapper is disposed when the using block ends, and
			// showRequestPermissionDialog is passed straight through.
			using(var unityNativeActivityClass = new AndroidJavaClass(SettingAbstract<ProjectSetting>.instance.googlePlayPackageName + ".UnityPlayerNativeActivity")){
				return unityNativeActivityClass.CallStatic<bool>("isEnabledStoragePermission", showRequestPermissionDialog);
			}
		}
	}
}
