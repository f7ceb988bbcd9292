/*
 * Singleton component holding a start index, set in the Inspector through the serialized field and
 * read or changed at runtime through startIndex; nothing else shown here uses it.
 */
using ZennoVik.Libraries;
using UnityEngine;

namespace ZennoVik.Models.UI
{
    public class Menu : SingletonMonoBehaviour<Menu>
    {
        #region Field Property

        [SerializeField]
        private int _startIndex = 0;
        public int startIndex
        {
            get
            {
                return this._startIndex;
            }
            set
            {
                if (this._startIndex != value)
                {
                    this._startIndex = value;
                }
            }
        }

        #endregion
    }
}
