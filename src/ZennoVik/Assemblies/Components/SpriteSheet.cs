/*
 * Builds and caches Unity sprites cut from one texture, using per-name rectangles, pivots and
 * borders from a SpriteSheetMetaData component on a separate GameObject. CreateSprite looks the
 * name up in that map and reuses a cached sprite while it and its texture are alive. Otherwise it
 * creates one from the texture returned by textureNormal, taking any zero argument from the stored
 * data. OnDestroy destroys every sprite this instance cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZennoVik.Libraries;

namespace ZennoVik.Assemblies.Components
{
    public class SpriteSheet : Image
    {
		public const float DEFAULT_PIXELS_PER_UNIT = 100f;

        [SerializeField]
        private GameObject _goMetaData;
        public GameObject goMetaData
        {
            get { return _goMetaData;  }
            set
            {
                if (_goMetaData != value)
                {
                    _goMetaData = value;
                }
            }
        }

        private SpriteSheetMetaData _metaData;
        /// <summary>
        /// Read from goMetaData's SpriteSheetMetaData on first access and then kept, so assigning
        /// goMetaData afterwards changes nothing unless metaData is also set.
        /// </summary>
        public SpriteSheetMetaData metaData
        {
            get {
                if (null == _metaData)
                {
                    _metaData = _goMetaData.GetComponent<SpriteSheetMetaData>();
                }
                return _metaData;
            }
            set
            {
                if (_metaData != value)
                {
                    _metaData = value;
                }
            }
        }

        [SerializeField]
        private bool _isHalfSizeTexture;
        public bool isHalfSizeTexture
        {
            get { return _isHalfSizeTexture; }
            set
            {
                if (_isHalfSizeTexture != value)
                {
                    _isHalfSizeTexture = value;
                }
            }
        }

        /// <summary>
        /// Keyed by sprite name plus the hash of the border argument, so one name can hold several
        /// sprites that differ only in border.
        /// </summary>
        private Dictionary<string, Sprite> _cachedSpriteDict = new Dictionary<string, Sprite>();

        public Sprite CreateSprite(string name)
        {
			return CreateSprite(name, Vector4.zero);
        }

		public Sprite CreateSprite(string name, Vector4 border)
        {
			return CreateSprite(name, border, 0);
        }

		/// <summary>
		/// Zero pixelsPerUnit or zero border means "use the stored value": CreateSprite("icon")
		/// passes Vector4.zero and 0, so the key is "icon." plus the hash of Vector4.zero, and
		/// pixels per unit and border come from the map entry. An unknown name returns null.
		/// </summary>
		public Sprite CreateSprite(string name, Vector4 border, float pixelsPerUnit)
        {
            if (!metaData.spriteMap.ContainsKey(name))
            {
                return null;
            }

			string key = StringExtension.Sprintf("{0}.{1}", name, border.GetHashCode().ToString());

            // Unity's overloaded equality treats destroyed objects as null, so an entry whose
            // sprite or texture was destroyed is rebuilt and its slot overwritten.
            if (_cachedSpriteDict.ContainsKey(key)
                && null != _cachedSpriteDict[key]
                && null != _cachedSpriteDict[key].texture
               )
            {
                return _cachedSpriteDict[key];
            }

            SpriteSheetMetaData.SpriteData spriteData = metaData.spriteMap[name];

            Sprite sprite = Sprite.Create(
                this.textureNormal,
                spriteData.rect,
                spriteData.pivot,
				pixelsPerUnit != 0 ? pixelsPerUnit : spriteData.pixelsPerUnit,
                spriteData.extrude,
                spriteData.spriteMeshType,
				Vector4.zero != border ? border : spriteData.border
            );

            if (null == sprite)
            {
                Debug.LogError("Could not create sprite.");
                return null;
            }

            sprite.name = name;

            _cachedSpriteDict[key] = sprite;

            return sprite;
        }

		public override void OnDestroy()
        {
            base.OnDestroy();
            foreach (KeyValuePair<string, Sprite> entry in _cachedSpriteDict)
            {
                UnityEngine.Object.Destroy(entry.Value);
            }
            _cachedSpriteDict = null;
        }
    }
}
