/*
 * Stores three API key strings, for iPhone, iPad and Android, as serialized fields behind
 * properties. Each setter stores the new string and calls the inherited Apply only when it differs
 * by value from the current one.
 */
using UnityEngine;

namespace ZennoVik.Settings
{
    public class FlurrySetting : SettingAbstract<FlurrySetting>
    {
        [SerializeField]
        private string _apiKey_iPhone = string.Empty;

        [SerializeField]
        private string _apiKey_iPad = string.Empty;

        [SerializeField]
        private string _apiKey_Android = string.Empty;

        /// <summary>
        /// The iPhone and iPad keys are separate fields, so nothing here falls back from one to the
        /// other when one is empty.
        /// </summary>
        public string apiKey_iPhone
        {
            set
            {
                if (_apiKey_iPhone != value)
                {
                    _apiKey_iPhone = value;
                    Apply();
                }
            }
            get
            {
                return _apiKey_iPhone;
            }
        }

        public string apiKey_iPad
        {
            set
            {
                if (_apiKey_iPad != value)
                {
                    _apiKey_iPad = value;
                    Apply();
                }
            }
            get
            {
                return _apiKey_iPad;
            }
        }

        public string apiKey_Android
        {
            set
            {
                if (_apiKey_Android != value)
                {
                    _apiKey_Android = value;
                    Apply();
                }
            }
            get
            {
                return _apiKey_Android;
            }
        }
    }
}
