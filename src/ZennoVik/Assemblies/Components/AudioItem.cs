/*
 * Holds an audio clip assigned in the Inspector, plus a playing flag and a parallel-play counter
 * that nothing here changes. When the component is destroyed, a clip that is not set to preload
 * has its audio data unloaded, and the clip reference is cleared.
 */
using UnityEngine;

namespace ZennoVik.Assemblies.Components {
    public class AudioItem : MonoBehaviour {
        [SerializeField]
        private AudioClip _audioClip;

        private bool _isPlaying;

        private int _counterParallelPlay;


        public AudioClip audioClip {
            get {
                return _audioClip;
            } set {
                if (_audioClip != value) {
                    _audioClip = value;
                }
            }
        }

        public bool isPlaying {
            get {
                return _isPlaying;
            }
            set {
                if (value != _isPlaying) {
                    _isPlaying = value;
                }
            }
        }

        public int counterParallelPlay {
            get {
                return _counterParallelPlay;
            } set {
                if (_counterParallelPlay != value) {
                    _counterParallelPlay = value;
                }
            }
        }


        public void OnDestroy() {
            if (null != audioClip) {
                // Clips marked to preload keep their data loaded; only the reference is dropped.
                if (!audioClip.preloadAudioData) {
                    audioClip.UnloadAudioData();
                }

                audioClip = null;
            }
        }
    }
}
