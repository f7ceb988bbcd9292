/*
 * Stores the purchase status, expiry timestamp and remaining trial tickets as strings. Each value
 * has a "<key>_HASH" entry holding a seeded SHA256 of it. Writers go through PutWithHash and
 * readers through CheckHash, so a value with a missing or mismatched hash is treated as unset. The
 * status, purchased and free-trial checks combine those readers.
 */
using System;
using ZennoVik;
using PLAYER_PREFS = PreviewLabs.PlayerPrefs;



namespace DAO.Prefs
{
	public class Purchasing : Base
	{
		// ハッシュ生成に用いるシード文字列
		private const string HASH_SEED = "zennovik-HKL";

		/// <summary>
		/// すでに購入済みかもしくは無料体験期間中ならtrueを返す
		/// </summary>
		/// <returns><c>true</c>, if valid status was ised, <c>false</c> otherwise.</returns>
		public static bool IsValidStatus()
		{
			// Short-circuits, so the free-trial check runs only when the purchase check fails.
			return IsPurchased() || IsFreeTrial();
		}

		/// <summary>
		/// 購入済みならtrueを返す
		/// </summary>
		/// <returns><c>true</c>, if valid status was ised, <c>false</c> otherwise.</returns>
		public static bool IsPurchased()
		{
			// Expiry is inclusive: with an expiry of 1000, a current time of 1000 still counts as
			// purchased and 1001 does not.
			if(GetStatus() == Models.Common.Purchasing.Status.Subscription &&
				!(DateTime.Now.UnixTimestamp() > GetExpireTimestamp())) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 無料体験期間中ならtrueを返す
		/// </summary>
		/// <returns><c>true</c>, if valid status was ised, <c>false</c> otherwise.</returns>
		public static bool IsFreeTrial()
		{
			// A failed hash makes GetTicketRemain return -1, which fails the positive-count test.
			if(GetStatus() == Models.Common.Purchasing.Status.FreeTrial &&
				0 < GetTicketRemain()) {
				return true;
			}
			return false;
		}
			
		public static Models.Common.Purchasing.Status GetStatus()
		{
			if(false == CheckHash(PREFS_KEY_PURCHASING_STATUS)) {
				return Models.Common.Purchasing.Status.Unauthorized;
			}

			var status = -1;
			// If the stored text does not parse, int.TryParse writes 0 into status, so the result
			// is the Status with value 0 rather than -1.
			int.TryParse(PLAYER_PREFS.GetString(PREFS_KEY_PURCHASING_STATUS), out status);
			return (Models.Common.Purchasing.Status)status;
		}

		public static void PutStatus(Models.Common.Purchasing.Status status)
		{
			PutWithHash(PREFS_KEY_PURCHASING_STATUS, ((int)status).ToString());
		}
			
		public static long GetExpireTimestamp()
		{
			if(false == CheckHash(PREFS_KEY_PURCHASING_EXPIRE_TIMESTAMP)) {
				return -1;
			}

			var expireTimestamp = 0L;
			// A hash failure gives -1, but unparsable text gives 0, because TryParse overwrites
			// the initial value.
			long.TryParse(PLAYER_PREFS.GetString(PREFS_KEY_PURCHASING_EXPIRE_TIMESTAMP), out expireTimestamp);
			return expireTimestamp;
		}

		public static void PutExpireTimestamp(long expireTimestamp)
		{
			PutWithHash(PREFS_KEY_PURCHASING_EXPIRE_TIMESTAMP, expireTimestamp.ToString());
		}

		public static int GetTicketRemain()
		{
			if(false == CheckHash(PREFS_KEY_PURCHASING_TICKET_REMAIN)) {
				return -1;
			}

			var ticketRemain = -1;
			int.TryParse(PLAYER_PREFS.GetString(PREFS_KEY_PURCHASING_TICKET_REMAIN), out ticketRemain);
			return ticketRemain;
		}

		public static void PutTicketRemain(int ticketRemain)
		{
			PutWithHash(PREFS_KEY_PURCHASING_TICKET_REMAIN, ticketRemain.ToString());
		}

		/// <summary>
		/// キーと生成されたハッシュをチェックして正当かどうか調べる
		/// </summary>
		/// <returns><c>true</c> if this instance check hash the specified key; otherwise, <c>false</c>.</returns>
		private static bool CheckHash(string key)
		{
			// Both the value and its hash entry must exist. Both sides are lowercased, so a stored
			// hash in either case matches.
			if(false == PLAYER_PREFS.HasKey(key) ||
				false == PLAYER_PREFS.HasKey(ZennoVik.StringExtension.Sprintf("{0}_HASH", key))) {
				// キー、ハッシュが未登録
				return false;
			}

			// ハッシュが正しいか調べる
			return ZennoVik.StringExtension.SHA256(
				str: PLAYER_PREFS.GetString(key),
				seed: HASH_SEED).ToLower() == PLAYER_PREFS.GetString(ZennoVik.StringExtension.Sprintf("{0}_HASH", key)).ToLower();
		}

		/// <summary>
		/// ハッシュ付きで永続化する
		/// </summary>
		private static void PutWithHash(string key, string value)
		{
			// The value and its hash are both set before the single Flush, so they are saved
			// together.
			PLAYER_PREFS.SetString(key, value);
			PLAYER_PREFS.SetString(ZennoVik.StringExtension.Sprintf("{0}_HASH", key), ZennoVik.StringExtension.SHA256(
				str: value,
				seed: HASH_SEED).ToLower());
			PLAYER_PREFS.Flush();
		}
	}
}
