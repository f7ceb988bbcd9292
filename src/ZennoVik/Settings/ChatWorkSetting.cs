/*
 * Keeps an API token string and a numeric room id for builds as serialized fields, each behind a
 * property whose setter calls the inherited Apply only when the value actually changes.
 */
using UnityEngine;

namespace ZennoVik.Settings
{
    public class ChatWorkSetting : SettingAbstract<ChatWorkSetting>
    {
        [SerializeField]
        private string _apiToken = string.Empty;

        /// <summary>
        /// Zero is the default, so an unset room id reads back as 0.
        /// </summary>
        [SerializeField]
        private int _roomIdForBuild = 0;

        public string apiToken
        {
            set
            {
                if (_apiToken != value)
                {
                    _apiToken = value;
                    Apply();
                }
            }
            get
            {
                return _apiToken;
            }
        }

        public int roomIdForBuild
        {
            set
            {
                if (_roomIdForBuild != value)
                {
                    _roomIdForBuild = value;
                    Apply();
                }
            }
            get
            {
                return _roomIdForBuild;
            }
        }
    }
}
