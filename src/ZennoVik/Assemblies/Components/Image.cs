/*
 * Holds a shader, normal and masked textures, a material, and a width and height set in the
 * Inspector that default to -1. The material is not serialized, so other code assigns it. On
 * destroy, the material's _MainTex and _MaskTex slots are cleared and the material is destroyed,
 * and both texture references are dropped. The textures themselves are only unreferenced, not
 * destroyed.
 */
using UnityEngine;

namespace ZennoVik.Assemblies.Components {
    public class Image : MonoBehaviour {
        [SerializeField]
        private Shader _shader;

        [SerializeField]
        private Texture2D _textureNormal;

        [SerializeField]
        private Texture2D _textureMasked;

        private Material _material;

        [SerializeField]
        private int _width = -1;

        [SerializeField]
        private int _height = -1;


        public Shader shader {
            get {
                return _shader;
            } set {
                if (_shader != value) {
                    _shader = value;
                }
            }
        }


        public Texture2D textureNormal {
            get {
                return _textureNormal;
            } set {
                if (_textureNormal != value) {
                    _textureNormal = value;
                }
            }
        }


        public Texture2D textureMasked {
            get {
                return _textureMasked;
            } set {
                if (_textureMasked != value) {
                    _textureMasked = value;
                }
            }
        }


        public int width {
            get {
                return _width;
            } set {
                if (_width != value) {
                    _width = value;
                }
            }
        }


        public int height {
            get {
                return _height;
            } set {
                if (_height != value) {
                    _height = value;
                }
            }
        }

        public Material material {
            get {
                return _material;
            } set {
                if (_material != value) {
                    _material = value;
                }
            }
        }

        public virtual void OnDestroy() {
            // Unity defers Destroy until the end of the frame; the field is nulled now so this
            // component stops pointing at the material right away.
            if (null != material) {
                material.SetTexture("_MainTex", null);
                material.SetTexture("_MaskTex", null);
                Destroy(material);
                material = null;
            }

            textureNormal = null;
            textureMasked = null;
        }
    }
}
