/*
 * Typed singleton over Rect: instance is the last one awakened and is cleared only when that same
 * object is destroyed.
 */
namespace ZennoVik.Assemblies.Core {
	public class Rect<T> : Rect where T : Rect<T> {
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
