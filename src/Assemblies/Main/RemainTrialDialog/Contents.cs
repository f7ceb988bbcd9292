namespace Assemblies.Main.RemainTrialDialog
{
	/// <summary>
	/// 試用残り制限対象物種別
	/// </summary>
	public enum Contents
	{
		/// <summary>
		/// None is -1, so Cake takes 0 and the following members count up from it.
		/// </summary>
		None		= -1,	// NONE
		Cake		,		// ケーキ
		CookieHouse	,		// クッキーハウス
		IceCream	,		// アイスクリーム
		Movie		,		// 動画
		LunchPlate	,		// わんぷれ
	}
}
