namespace Models.Cake.Enumerates
{	
	/// <summary>
	/// ケーキ形状
	/// </summary>
	public enum CakeShape
	{
		/// <summary>
		/// Unnumbered members, so their values follow declaration order.
		/// </summary>
		Square,				// 四角
		Circle,				// 丸
		Heart,				// ハート
		Star				// 星
	}
}
