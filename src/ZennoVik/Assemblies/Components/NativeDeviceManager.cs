/*
 * Stores a last-seen Unix timestamp in PlayerPrefs next to a salted SHA256 hash, and raises an
 * event when that value is missing, fails its hash or lies ahead of the device clock. The check
 * runs in OnEnable and on resume. Pausing and each successful API response push the stored value
 * forward but never back. It also lazily builds one cached BehaviorSubject each for device
 * registration, the GCM notification token and token registration, so later callers share the
 * first request. Token registration waits, through Zip, for both a device id and a token before
 * calling the API.
 */
using System;
using System.Collections;
using PreviewLabs;
using UniRx;
using UnityEngine;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using PlayerPrefs = PreviewLabs.PlayerPrefs;


namespace ZennoVik.Assemblies.Components
{
	public class NativeDeviceManager : SingletonMonoBehaviour<NativeDeviceManager>
	{
		/// <summary>
		/// CheckHash and PutWithHash both pass this to the SHA256 extension, so they must use the
		/// same value for a stored hash to match.
		/// </summary>
		private const string					HASH_SEED													= "zennovik-NativeDeviceManager";
		/// <summary>
		/// The hash for this value is stored under the same key with "_HASH" appended.
		/// </summary>
		private const string					PPKEY_LAST_RECORDED_TIMESTAMP								= "ZennoVik.Assemblies.Components.NativeDeviceManager.lastRecordedTimestamp";

		/// <summary>
		/// Built on first request and starts at 0, which the Where filter in
		/// RegisterUserDeviceAsObservable hides from subscribers.
		/// </summary>
		private BehaviorSubject<int>			_publisherUserDevice										= null;
		private BehaviorSubject<bool>			_publisherUserToken											= null;
		private BehaviorSubject<string>			_publisherNotificationToken									= null;
		/// <summary>
		/// Created in Awake, so subscribing to detections or running the OnEnable check needs Awake
		/// to have run first.
		/// </summary>
		private Subject<Unit>					_publisherOnDetectUnauthorizedLaunch						= null;


		#region --------------------------------------- MonoBehaviour methods ---------------------------------------

		public override void Awake()
		{
			base.Awake();

			_publisherOnDetectUnauthorizedLaunch = new Subject<Unit>();
		}

		#endregion


		#region --------------------------------------- Observables ---------------------------------------

		/// <summary>
		/// This is a plain Subject, so a detection reaches only the subscribers present when it
		/// fires and is not replayed to later ones.
		/// </summary>
		public IObservable<Unit> OnDetectUnauthorizedLaunchAsObservable()
		{
			return _publisherOnDetectUnauthorizedLaunch.AsObservable();
		}

		/// <summary>
		/// Only the first call builds the subject, so the API registration is requested at most
		/// once per instance. A positive stored id is emitted at once. Otherwise the id is read
		/// again from the same PlayerPrefs key after the API responds.
		/// </summary>
		public IObservable<int> RegisterUserDeviceAsObservable()
		{
			if(null == this._publisherUserDevice)
			{
				this._publisherUserDevice = new BehaviorSubject<int>(0);

				if(0 < PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId"))
				{
					this._publisherUserDevice.OnNext(PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId"));
				}
				else
				{
					// If outputTimestamp is 0, SaveLastRecordedTimestamp substitutes the current
					// device time.
					API.RegisterUserDeviceAsObservable().Subscribe( response =>
						{
							SaveLastRecordedTimestamp(response.outputTimestamp);
							// If the key still holds no positive id, the Where below filters out
							// the value and subscribers receive nothing.
							this._publisherUserDevice.OnNext(PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId"));
						});
				}
			}

			// Being a BehaviorSubject, late subscribers immediately receive the last positive id.
			return this._publisherUserDevice.Where(x => 0 < x).AsObservable();
		}

		public IObservable<bool> RegisterUserTokenAsObservable()
		{
			if(null == this._publisherUserToken)
			{
				this._publisherUserToken = new BehaviorSubject<bool>(false);

				// Zip pairs device ids and non-empty tokens in arrival order. Only the token goes
				// on; the id just gates the API call.
				this.RegisterUserDeviceAsObservable().Zip(this.RetrieveNotificationTokenAsObservable(), (userDeviceId, notificationToken) => notificationToken).Subscribe(notificationToken =>
					{
						API.RegisterUserTokenAsObservable(notificationToken).Subscribe(response =>
							{
								SaveLastRecordedTimestamp(response.outputTimestamp);
								this._publisherUserToken.OnNext(true);
							});
					});
			}

			// Starts false and is filtered, so subscribers hear only the true pushed after a
			// successful registration, replayed to late subscribers.
			return this._publisherUserToken.Where(x => x).AsObservable();
		}

		public IObservable<string> RetrieveNotificationTokenAsObservable()
		{
			if(null == this._publisherNotificationToken)
			{
				this._publisherNotificationToken = new BehaviorSubject<string>(string.Empty);

				// The coroutine receives an observer, and each registration id GCM reports through
				// it is pushed into the cached subject.
				Observable.FromCoroutine<string>((observerToken) => RetrieveNotificationTokenCoroutine(observerToken)).Subscribe(_ => this._publisherNotificationToken.OnNext(_));
			}

			// The initial empty string is filtered out, so nothing is emitted until a real token
			// arrives.
			return this._publisherNotificationToken.Where(x => !string.IsNullOrEmpty(x)).AsObservable();
		}

		#endregion


		#region --------------------------------------- Public methods ---------------------------------------

		/// <summary>
		/// Returns false in three cases: the key is absent, the hash does not match, or the stored
		/// time is later than now. For example, stored 1000 with now at 900 gives false.
		/// </summary>
		public bool CheckLastRecordedTimestamp()
		{
			if(false == PlayerPrefs.HasKey(PPKEY_LAST_RECORDED_TIMESTAMP))
			{
				return false;
			}

			if(false == CheckHash(PPKEY_LAST_RECORDED_TIMESTAMP))
			{
				return false;
			}

			long lastRecordedTimestamp = 0;
			long.TryParse(PlayerPrefs.GetString(PPKEY_LAST_RECORDED_TIMESTAMP), out lastRecordedTimestamp);

			if(lastRecordedTimestamp > System.DateTime.Now.UnixTimestamp())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Passing 0 means "now". The value only moves forward: with 500 stored, 400 is ignored and
		/// 600 is written with a new hash. The stored value read here is not hash-checked.
		/// </summary>
		public void SaveLastRecordedTimestamp(long lastRecordedTimestamp = 0)
		{
			if(0 == lastRecordedTimestamp)
			{
				lastRecordedTimestamp = System.DateTime.Now.UnixTimestamp();
			}

			long savedLastRecordedTimestamp = 0;
			long.TryParse(PlayerPrefs.GetString(PPKEY_LAST_RECORDED_TIMESTAMP), out savedLastRecordedTimestamp);

			if(lastRecordedTimestamp > savedLastRecordedTimestamp)
			{
				PutWithHash(PPKEY_LAST_RECORDED_TIMESTAMP, lastRecordedTimestamp.ToString());
			}
		}

		#endregion


		#region --------------------------------------- MonoBehaviour events ---------------------------------------

		/// <summary>
		/// On a launch with no stored timestamp yet, the check returns false and the event fires.
		/// </summary>
		public void OnEnable()
		{
			if(false == CheckLastRecordedTimestamp())
			{
				this._publisherOnDetectUnauthorizedLaunch.OnNext(Unit.Default);
			}
		}

		/// <summary>
		/// Pausing records the current time. Resuming verifies that the clock has not gone back
		/// past it, e.g. saved 1000 and resumed at 990 raises the event.
		/// </summary>
		public void OnApplicationPause(bool pauseState)
		{
			if(pauseState)
			{
				SaveLastRecordedTimestamp();
			}
			else
			{
				if(false == CheckLastRecordedTimestamp())
				{
					this._publisherOnDetectUnauthorizedLaunch.OnNext(Unit.Default);
				}
			}
		}

		#endregion


		#region --------------------------------------- Private methods ---------------------------------------
        /// <summary>
        /// Requires both the value and its hash key. The comparison ignores letter case.
        /// </summary>
        private static bool CheckHash(string key)
	    {
	        return PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(string.Format("{0}_HASH", key)) && PlayerPrefs.GetString(key).SHA256(HASH_SEED).ToLower() == PlayerPrefs.GetString(string.Format("{0}_HASH", key)).ToLower();
	    }

		/// <summary>
		/// Flush comes after both writes so that the value and its hash are persisted together.
		/// </summary>
		private static void PutWithHash(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.SetString(string.Format("{0}_HASH", key), value.SHA256(HASH_SEED).ToLower());
			PlayerPrefs.Flush();
		}

		/// <summary>
		/// Without a sender id nothing is ever sent to the observer, so the token stream and token
		/// registration never emit. The coroutine ends at once, and the token arrives later through
		/// the GCM callback.
		/// </summary>
		private IEnumerator RetrieveNotificationTokenCoroutine(IObserver<string> observerToken)
		{
			if(false == string.IsNullOrEmpty(Settings.SettingAbstract<Settings.ProjectSetting>.instance.GCMSenderId))
			{
				// Assigning replaces any handler already set on the shared GCM instance.
				GCM.instance.onRegistered = registrationId =>
				{
					observerToken.OnNext(registrationId);
				};

				GCM.instance.onUnregistered = registrationId =>
				{
				};

				GCM.instance.Register(Settings.SettingAbstract<Settings.ProjectSetting>.instance.GCMSenderId);
			}

			yield break;
		}

		#endregion
	}
}
