namespace Models.Cake.Enumerates
{	
	/// <summary>
	/// クリーム色
	/// </summary>
	public enum CreamColor
	{
		/// <summary>
		/// None is 0, which is also the default value.
		/// </summary>
		None,			// なし
		Orange,			// オレンジ
		Green,			// 緑
		Yellow,			// 黄
		White,			// 白
		Brown,			// 茶色
		Pink,			// ピンク
		Purple			// 紫
	}
}
