namespace ZennoVik
{
	public static class DateTimeExtension
	{
		/// <summary>Whole seconds since 1970-01-01 UTC (a local time is converted to UTC first).</summary>
		public static long UnixTimestamp(this System.DateTime self)
		{
			return new System.DateTimeOffset(self).ToUnixTimeSeconds();
		}
	}
}
