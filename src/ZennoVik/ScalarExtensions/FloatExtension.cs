namespace ZennoVik.ScalarExtensions
{
	/// <summary>
	/// float 構造体の拡張定義
	/// </summary>
	public static class FloatExtension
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
		/// 自身の位置が、対象の位置とほぼ一致しているかを判定します。
		/// </summary>
		/// <param name="self">対象自身</param>
		/// <param name="target">比較対象</param>
		/// <returns>自身の値が、対象の値とほぼ一致しているかどうかを表す真偽値</returns>
		public static bool IsNearlyEqualTo(this float self, float target)
		{
			// Fixed absolute tolerance: 1.005 matches 1.0, but 1.01 may not, because of float
			// rounding.
			return UnityEngine.Mathf.Abs(self - target) < THRESHOLD_NEARLY_EQUAL;
		}
		#endregion
	}
}
