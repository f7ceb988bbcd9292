/*
 * Keeps a stamp count in PlayerPrefs that starts at 0 when unset; adding reads it, adds one,
 * writes it back and flushes.
 */
using PLAYER_PREFS = PreviewLabs.PlayerPrefs;



namespace DAO.Prefs
{
	public class GameDataReward : Base
	{
		public static void AddStampNum()
		{
			PLAYER_PREFS.SetInt(PREFS_KEY_STAMP_NUM, GetStampNum() + 1);
			PLAYER_PREFS.Flush();
		}

		public static int GetStampNum()
		{
			return PLAYER_PREFS.GetInt(PREFS_KEY_STAMP_NUM, 0);
		}
		public static void PutStampNum(int num)
		{
			PLAYER_PREFS.SetInt(PREFS_KEY_STAMP_NUM, num);
			PLAYER_PREFS.Flush();
		}
	}
}
