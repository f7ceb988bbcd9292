using UnityEngine;
using ZennoVik.Utilities;
using ZennoVik.Libraries;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// InputField の実装 を提供する クラスです。
	/// このコンポーネントを直接、アタッチせずに、
	/// 継承をして使用する想定です。
	/// </summary>
	public class InputField<T> : InputField where T : InputField<T>
	{
		/// <summary>
		/// One static slot for each concrete subclass; the instance that woke last is the one
		/// returned.
		/// </summary>
		private static T _instance;
		public static T instance {
			get {
				return _instance;
			}
		}


		// MonoBehaviour Function

		public override void Awake ()
		{
			base.Awake ();

			_instance = this as T;
		}
		public override void OnDestroy ()
		{
			base.OnDestroy ();

			// Only the instance currently held in the slot clears it.
			if (ReferenceEquals (_instance, this))
				_instance = null;
		}
	}
}
