// Stand-in for UnityEngine audio (engine not available): clips keep real sample data; a source "plays" for the
// clip's length in simulated time; there is no microphone.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class AudioClip : Object {
		float[] data;
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => frequency == 0 ? 0 : (float)samples / frequency;
		public AudioClipLoadType loadType { get; private set; } = AudioClipLoadType.DecompressOnLoad;
		public bool preloadAudioData => true;
		public bool loadInBackground => false;
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
		internal override void OnCloned() { data = (float[])data?.Clone(); }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels], loadType = stream ? AudioClipLoadType.Streaming : AudioClipLoadType.DecompressOnLoad };
		// a silent placeholder (audio is not in the repository): one second long
		internal static AudioClip Placeholder(string name) => Create(name, 8000, 1, 8000, false);
		public bool SetData(float[] d, int offsetSamples) {
			if (d == null) return false;
			Array.Copy(d, 0, data, offsetSamples * channels, Math.Min(d.Length, data.Length - offsetSamples * channels));
			return true;
		}
		public bool GetData(float[] d, int offsetSamples) {
			if (d == null) return false;
			Array.Copy(data, offsetSamples * channels, d, 0, Math.Min(d.Length, data.Length - offsetSamples * channels));
			return true;
		}
		public bool LoadAudioData() => true;
		public bool UnloadAudioData() => true;
	}

	public sealed class AudioSource : Behaviour {
		float startedAt = float.NegativeInfinity, pausedAt = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		float Length => clip == null ? 0 : clip.length / Math.Max(0.01f, Math.Abs(pitch));
		public bool isPlaying => clip != null && pausedAt < 0 && enabled && gameObject.activeInHierarchy && (loop ? !float.IsNegativeInfinity(startedAt) : Time.time < startedAt + Length);
		public float time { get => clip == null || float.IsNegativeInfinity(startedAt) ? 0 : (Time.time - startedAt) % Math.Max(1e-4f, clip.length); set => startedAt = Time.time - value; }
		public void Play() { startedAt = Time.time; pausedAt = -1; }
		/// <summary>
		/// Play(ulong) ignores its delay and starts at once in this stub, unlike Unity, which holds
		/// playback back by that many samples.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) { startedAt = Time.time + delay; pausedAt = -1; }
		public void Stop() { startedAt = float.NegativeInfinity; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Time.time; }
		public void UnPause() { if (pausedAt >= 0) { startedAt += Time.time - pausedAt; pausedAt = -1; } }
		/// <summary>
		/// PlayOneShot has an empty body here, so nothing plays and isPlaying is left as it was;
		/// Unity plays the clip once, scaled by volumeScale, on top of what the source already
		/// plays.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		/// <summary>
		/// PlayClipAtPoint does nothing in this stub, unlike Unity, which creates a temporary
		/// object with an AudioSource at the position, plays the clip and destroys that object once
		/// the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// no recording device on the host
	public static class Microphone {
		public static string[] devices => new string[0];
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { Debug.LogError("Microphone: no recording device"); return null; }
		public static void End(string deviceName) { }
		public static bool IsRecording(string deviceName) => false;
		public static int GetPosition(string deviceName) => 0;
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		// groups are made on first request: the mixer asset is not in the repository
		public AudioMixerGroup[] FindMatchingGroups(string subPath) {
			if (!groups.TryGetValue(subPath ?? "", out var g)) groups[subPath ?? ""] = g = new AudioMixerGroup { name = subPath, audioMixer = this };
			return new[] { g };
		}
		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
	}
	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer { get; internal set; }
	}
}
