/*
 * Holds a parts root GameObject assigned in the Inspector and clears that reference when the
 * component is destroyed; the referenced object itself is not destroyed.
 */
using UnityEngine;

namespace ZennoVik.Assemblies.Components {
    public class Anime : MonoBehaviour {
        [SerializeField]
        private GameObject _goSSPartsRoot;

        public GameObject goSSPartsRoot {
            get {
                return _goSSPartsRoot;
            }
            set {
                if (_goSSPartsRoot != value) {
                    _goSSPartsRoot = value;
                }
            }
        }


        public void OnDestroy() {
            if (null != _goSSPartsRoot) {
                _goSSPartsRoot = null;
            }
        }
    }
}
