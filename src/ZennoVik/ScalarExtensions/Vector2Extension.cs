using UnityEngine;

namespace ZennoVik.ScalarExtensions
{
	/// <summary>
	/// Vector2 構造体の拡張定義
	/// </summary>
	public static class Vector2Extension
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
		public static Vector2 ScreenToWorld(this Vector2 self)
		{
			// Needs a live currentRoot with camera2D assigned; the z of the result comes from that
			// camera.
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
		public static Vector2 WorldToLocal(this Vector2 self, MonoBehaviour component)
		{
			// The result is cast back to Vector2, so the z of the local point is dropped.
			return component.transform.InverseTransformPoint(self);
		}

		/// <summary>
		/// screenPos - スクリーン座標を、component のローカル座標に変換します。
		/// </summary>
		/// <param name="self">変換対象のスクリーン座標</param>
		/// <param name="component">変換対象ローカル座標の基準となるコンポーネント (MonoBehaviour 派生クラス)</param>
		/// <returns>ワールド座標</returns>
		public static Vector2 ScreenToLocal(this Vector2 self, MonoBehaviour component)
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
		public static bool IsNearlyEqualTo(this Vector2 self, Vector2 target)
		{
			// The test is strict: points exactly 0.01 apart do not count as nearly equal.
			return Vector2.Distance(self, target) < THRESHOLD_NEARLY_EQUAL;
		}
		#endregion
	}
}
