/*
 * Keeps the most recently awakened T in a static slot. OnDestroy clears the slot only when the
 * destroyed object is the one held there, so a newer instance stays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// 画像の表示 を提供する クラスです。
	/// 本コンポーネントを直接アタッチすることはありません。
	/// </summary>
	public class Image<T> : Image where T : Image<T>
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

			if (ReferenceEquals (_instance, this))
				_instance = null;
		}
	}
}
