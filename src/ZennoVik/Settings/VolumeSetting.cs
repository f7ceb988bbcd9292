/*
 * Stores background music, sound effect and voice volume levels plus named custom volumes in a
 * singleton settings asset. Custom volumes live in two parallel lists, names and values, which
 * must stay the same length and index-aligned; RemoveVolumeCustom removes from both at once or
 * throws.
 */
namespace ZennoVik.Settings {
	using UnityEngine;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Utilities;

	public class VolumeSetting : SettingAbstract<VolumeSetting> {
		public VolumeSetting() : base() {
		}

		/// <summary>
		/// Starts at 1; the setter does no clamping, so any float is kept.
		/// </summary>
		[SerializeField]private float _volumeBGM = 1f;
		public float volumeBGM {
			get { return _volumeBGM; }
			set { if (_volumeBGM != value) { _volumeBGM = value; Apply(); } }
		}

		[SerializeField]private float _volumeSE = 1f;
		public float volumeSE {
			get { return _volumeSE; }
			set { if (_volumeSE != value) { _volumeSE = value; Apply(); } }
		}

		[SerializeField]private float _volumeVoice = 1f;
		public float volumeVoice {
			get { return _volumeVoice; }
			set { if (_volumeVoice != value) { _volumeVoice = value; Apply(); } }
		}

		/// <summary>
		/// List setters compare references, so Add or RemoveAt on the returned list never calls
		/// Apply.
		/// </summary>
		[SerializeField]private List<string> _volumeCustomNameList = new List<string>();
		public List<string> volumeCustomNameList {
			get { return _volumeCustomNameList; }
			set { if (_volumeCustomNameList != value) { _volumeCustomNameList = value; Apply(); } }
		}

		[SerializeField]private List<float> _volumeCustomValueList = new List<float>();
		public List<float> volumeCustomValueList {
			get { return _volumeCustomValueList; }
			set { if (_volumeCustomValueList != value) { _volumeCustomValueList = value; Apply(); } }
		}

		/// <summary>
		/// Private without SerializeField, and a Dictionary, so Unity does not save it and it
		/// starts empty after each load; the two lists are the stored form.
		/// </summary>
		private Dictionary<string, float> _volumeCustomMap = new Dictionary<string, float>();
		public Dictionary<string, float> volumeCustomMap {
			get { return _volumeCustomMap; }
			set { if (_volumeCustomMap != value) { _volumeCustomMap = value; Apply(); } }
		}

		/// <summary>
		/// Removes the same index from both lists to keep them paired; throws when index is outside
		/// either list, otherwise calls Apply after removing.
		/// </summary>
		public void RemoveVolumeCustom(int index) {
			// With 3 names and 2 values, index 2 throws before anything is removed, so neither
			// list loses an entry alone.
			if (index < 0 || index >= this.volumeCustomNameList.Count || index >= this.volumeCustomValueList.Count) {
				throw new System.ArgumentOutOfRangeException ("index");
			}
			this.volumeCustomNameList.RemoveAt (index);
			this.volumeCustomValueList.RemoveAt (index);
			Apply ();
		}
	}
}
