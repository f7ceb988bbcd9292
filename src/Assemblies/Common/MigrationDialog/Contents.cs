namespace Assemblies.Common.MigrationDialog
{
	// 移行対象物種別
	public enum Contents
	{
		/// <summary>
		/// None marks the absence of a migration target.
		/// </summary>
		None						= 0,		// NONE
		Cookie						= 1,		// クッキー
		Cake						= 2,		// ケーキ
		Ice							= 3,		// アイス
		Movie						= 4			// 動画

	}

}
