/*
 * Shares one static System.Random. Range returns an int from moreThanEqual up to, but not
 * including, lessThan.
 */
using System;

namespace ZennoVik.Utilities{
	public class RandomController{
		private static System.Random rand = new System.Random ();

		public static int Range(int moreThanEqual, int lessThan){
			return rand.Next (moreThanEqual, lessThan);
		}

		public RandomController(){}
	}
}
