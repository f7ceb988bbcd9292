/*
 * Gives the current Unix time in whole UTC seconds, truncated to an int.
 */
using System;

namespace ZennoVik
{
	namespace Utilities
	{
		public class DateTime
		{
			public static int currentTimestamp {
				get {
					return (int)(System.DateTime.UtcNow.Subtract( new System.DateTime( 1970, 1, 1 ) ).TotalSeconds);
				}
			}
		}
	}
}
