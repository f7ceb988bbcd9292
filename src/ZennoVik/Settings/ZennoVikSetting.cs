/*
 * Stores two integer application ids and one hash string as serialized fields, defaulting to zero
 * and an empty string. Each property setter stores a new value and calls the inherited Apply only
 * when it differs from the current one, so writing the same value again runs nothing.
 */
using UnityEngine;

namespace ZennoVik.Settings
{
    public class ZennoVikSetting : SettingAbstract<ZennoVikSetting>
    {
        [SerializeField]
        private int _ksApplicationId = 0;

        [SerializeField]
        private int _digipaApplicationId = 0;

        [SerializeField]
        private string _ksApplicationHash = string.Empty;

        public int ksApplicationId
        {
            set
            {
                if (_ksApplicationId != value)
                {
                    _ksApplicationId = value;
                    Apply();
                }
            }
            get
            {
                return _ksApplicationId;
            }
        }

        /// <summary>
        /// ksApplicationHash compares strings by value, so an equal string from another source does
        /// not trigger Apply, but assigning null over the empty default does.
        /// </summary>
        public string ksApplicationHash
        {
            set
            {
                if (_ksApplicationHash != value)
                {
                    _ksApplicationHash = value;
                    Apply();
                }
            }
            get
            {
                return _ksApplicationHash;
            }
        }

        /// <summary>
        /// Like the other two properties here, this setter assigns the field and calls Apply.
        /// </summary>
        public int digipaApplicationId
        {
            set
            {
                if (_digipaApplicationId != value)
                {
                    _digipaApplicationId = value;
                    Apply();
                }
            }
            get
            {
                return _digipaApplicationId;
            }
        }
    }
}
