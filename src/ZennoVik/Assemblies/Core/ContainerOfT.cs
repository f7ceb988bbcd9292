using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// The CRTP base keeps one static instance per concrete subclass. When several instances exist,
	/// the one that woke last wins.
	/// </summary>
	public class Container<T> : Container where T : Container<T>
	{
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
