/*
 * Holds analytics configuration: two platform property ids, dispatch, sampling and session-timeout
 * numbers, and four boolean flags, with dryRun on by default. The setters only store a changed
 * value and none calls Apply, so a change made through a property stays in the object with no
 * further step run by this class.
 */
using UnityEngine;

namespace ZennoVik.Settings
{
    public class GoogleAnalyticsSetting : SettingAbstract<GoogleAnalyticsSetting>
    {
        [SerializeField]
        private string _propertyId_iOS = string.Empty;

        [SerializeField]
        private string _propertyId_Android = string.Empty;

        /// <summary>
        /// Range(0, 3600) bounds only the value edited in the Unity Inspector. The dispatchPeriod
        /// setter accepts any int, so code can store -1 or 7200 without clamping.
        /// </summary>
        [SerializeField, Range(0, 3600)]
        private int _dispatchPeriod = 5;

        /// <summary>
        /// sampleFrequency works the same way: the Inspector range is 0 to 100 with a default of
        /// 100, and the setter does not clamp.
        /// </summary>
        [SerializeField, Range(0, 100)]
        private int _sampleFrequency = 100;

        /// <summary>
        /// 30 * 60 evaluates to 1800. Unlike the two fields above it has no Range attribute, so
        /// even the Inspector accepts any int.
        /// </summary>
        [SerializeField]
        private int _sessionTimeout = 30 * 60;

        [SerializeField]
        private bool _anonymizeIP = false;

        [SerializeField]
        private bool _reportUncaughtException = false;

        [SerializeField]
        private bool _sendLaunchEvent = false;

        /// <summary>
        /// dryRun defaults to true while the other three flags default to false, so a new instance
        /// starts with only this flag set.
        /// </summary>
        [SerializeField]
        private bool _dryRun = true;

        public string propertyId_iOS
        {
            set
            {
                // With no Apply after it, this guard does not change the outcome; an unconditional
                // assignment would leave the field in the same state.
                if (_propertyId_iOS != value)
                {
                    _propertyId_iOS = value;
                }
            }
            get
            {
                return _propertyId_iOS;
            }
        }

        public string propertyId_Android
        {
            set
            {
                if (_propertyId_Android != value)
                {
                    _propertyId_Android = value;
                }
            }
            get
            {
                return _propertyId_Android;
            }
        }

        public int dispatchPeriod
        {
            set
            {
                if (_dispatchPeriod != value)
                {
                    _dispatchPeriod = value;
                }
            }
            get
            {
                return _dispatchPeriod;
            }
        }

        public int sampleFrequency
        {
            set
            {
                if (_sampleFrequency != value)
                {
                    _sampleFrequency = value;
                }
            }
            get
            {
                return _sampleFrequency;
            }
        }

        public int sessionTimeout
        {
            set
            {
                if (_sessionTimeout != value)
                {
                    _sessionTimeout = value;
                }
            }
            get
            {
                return _sessionTimeout;
            }
        }

        public bool anonymizeIP
        {
            set
            {
                if (_anonymizeIP != value)
                {
                    _anonymizeIP = value;
                }
            }
            get
            {
                return _anonymizeIP;
            }
        }

        //! 未捕捉例外レポート送信
        public bool reportUncaughtException
        {
            set
            {
                if (_reportUncaughtException != value)
                {
                    _reportUncaughtException = value;
                }
            }
            get
            {
                return _reportUncaughtException;
            }
        }

        //! 起動イベント
        public bool sendLaunchEvent
        {
            set
            {
                if (_sendLaunchEvent != value)
                {
                    _sendLaunchEvent = value;
                }
            }
            get
            {
                return _sendLaunchEvent;
            }
        }

        public bool dryRun
        {
            set
            {
                if (_dryRun != value)
                {
                    _dryRun = value;
                }
            }
            get
            {
                return _dryRun;
            }
        }
    }
}
