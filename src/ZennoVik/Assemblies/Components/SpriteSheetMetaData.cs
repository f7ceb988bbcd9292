/*
 * Persists a name-to-SpriteData map through Unity serialization, which stores arrays but not
 * dictionaries. Before saving, the map is flattened into two parallel arrays, and after loading
 * they are read back into the map that SpriteSheet queries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZennoVik.Assemblies.Components
{
    public class SpriteSheetMetaData : MonoBehaviour, ISerializationCallbackReceiver
    {
        [System.Serializable]
        public struct SpriteData
        {
            public Rect rect;
            public Vector2 pivot;
            public float pixelsPerUnit;
            public uint extrude;
            public SpriteMeshType spriteMeshType;
            public Vector4 border;
        }

        [SerializeField]
        private string[] _names;
        [SerializeField]
        private SpriteData[] _spriteDatas;

        private Dictionary<string, SpriteData> _spriteMap = new Dictionary<string, SpriteData>();
        public Dictionary<string, SpriteData> spriteMap
        {
            get { return _spriteMap; }
            set
            {
                if (_spriteMap != value)
                {
                    _spriteMap = value;
                }
            }
        }

        public void OnBeforeSerialize()
        {
            // Both arrays are filled in the dictionary's enumeration order, so index i of _names
            // and _spriteDatas describes one entry.
            _names = new string[spriteMap.Count];
            _spriteDatas = new SpriteData[spriteMap.Count];

            int index = 0;
            foreach (KeyValuePair<string, SpriteData> entry in spriteMap)
            {
                _names[index] = entry.Key;
                _spriteDatas[index] = entry.Value;
                index++;
            }
        }

        public void OnAfterDeserialize()
        {
            // Assignment by indexer onto the existing map lets a repeated name keep its last data;
            // _spriteDatas must be at least as long as _names.
            if (null != this._names && null != this._spriteDatas)
            {
                for (int i = 0; i < this._names.Length; i++)
                {
                    this.spriteMap[this._names[i]] = this._spriteDatas[i];
                }
            }
        }
    }
}
