using UnityEngine;

namespace ZennoVik.Assemblies.Core {
	/// <summary>
	/// Typed singleton over Root. instance is the last one awakened and is cleared when that instance is destroyed.
	/// </summary>
	public class Root<T> : Root where T : Root<T> {
		private static T _instance;
		public static T instance {
			get {
				return _instance;
			}
		}

		public override void Awake() {
			base.Awake();
			_instance = (T)this;
		}

		public override void OnDestroy() {
			base.OnDestroy();
			if (ReferenceEquals(_instance, this)) {
				_instance = null;
			}
		}
	}
}
