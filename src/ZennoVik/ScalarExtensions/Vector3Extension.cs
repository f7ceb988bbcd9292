namespace ZennoVik.ScalarExtensions
{
	/// <summary>
	/// Vector3 構造体の拡張定義
	/// </summary>
	public static class Vector3Extension
	{
		#region constants

		/// <summary>
		/// ほぼ一致と考えられる距離の閾値
		/// ※ 容易に変更されないように命名規約を無視して定数定義
		/// </summary>
		private const float THRESHOLD_NEARLY_EQUAL = 0.01f;

		#endregion

		#region public methods

		/// <summary>
		/// screenPos - スクリーン座標をワールド座標に変換します。
		/// </summary>
		/// <param name="self">変換対象のスクリーン座標</param>
		/// <returns>ワールド座標</returns>
		public static UnityEngine.Vector3 ScreenToWorld(this UnityEngine.Vector3 self)
		{
			// Needs a live currentRoot with camera2D assigned; the input z is the distance from
			// that camera.
			return ZennoVik
					.Assemblies
					.Core
					.Root
					.currentRoot
					.camera2D
					.ScreenToWorldPoint(self);  // same to Unity's coding.
		}

		/// <summary>
		/// worldPos - ワールド座標を、component のローカル座標に変換します。
		/// </summary>
		/// <param name="self">変換対象のスクリーン座標</param>
		/// <param name="component">変換対象ローカル座標の基準となるコンポーネント (MonoBehaviour 派生クラス)</param>
		/// <returns>ワールド座標</returns>
		public static UnityEngine.Vector3 WorldToLocal(this UnityEngine.Vector3 self, UnityEngine.MonoBehaviour component)
		{
			// Unlike the Vector2 version, the z of the local point is kept.
			return component.transform.InverseTransformPoint(self);
		}

		/// <summary>
		/// screenPos - スクリーン座標を、component のローカル座標に変換します。
		/// </summary>
		/// <param name="self">変換対象のスクリーン座標</param>
		/// <param name="component">変換対象ローカル座標の基準となるコンポーネント (MonoBehaviour 派生クラス)</param>
		/// <returns>ワールド座標</returns>
		public static UnityEngine.Vector3 ScreenToLocal(this UnityEngine.Vector3 self, UnityEngine.MonoBehaviour component)
		{
			// Goes from screen to world through camera2D, then from world into the component's
			// local space.
			return self.ScreenToWorld().WorldToLocal(component);
		}

		/// <summary>
		/// 自身の位置が、対象の位置とほぼ一致しているかを判定します。
		/// </summary>
		/// <param name="self">対象自身</param>
		/// <param name="target">比較対象</param>
		/// <returns>自身の位置が、対象の位置とほぼ一致しているかどうかを表す真偽値</returns>
		public static bool IsNearlyEqualTo(this UnityEngine.Vector3 self, UnityEngine.Vector3 target)
		{
			// Compares Euclidean distance in 3D with a strict below-0.01 test.
			return UnityEngine.Vector3.Distance(self, target) < THRESHOLD_NEARLY_EQUAL;
		}
		#endregion
	}
}
