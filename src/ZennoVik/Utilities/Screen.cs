/*
 * Reduces a resolution to its aspect ratio by dividing both sides by their greatest common
 * divisor, found with Euclid's algorithm.
 */
using UnityEngine;

namespace ZennoVik.Utilities{
	public class Screen{
		public static Vector2 CalculateAspectRatio(Vector2 resolution){
			int x_val = (int)resolution.x;
			int y_val = (int)resolution.y;
			int bigger_val, smaller_val;
			if(x_val > y_val){
				bigger_val = x_val;
				smaller_val= y_val;
			}else{
				bigger_val = y_val;
				smaller_val = x_val;
			}

			int temp;
			// For 1920x1080 the remainders are 840, 240, 120 and 0, leaving smaller_val 120 and
			// giving (16, 9). A zero side would divide by zero.
			while( (temp = bigger_val % smaller_val) != 0 ){
				bigger_val = smaller_val;
				smaller_val= temp;
			}

			return new Vector2( x_val / smaller_val, y_val / smaller_val );
		}

		public Screen(){}
	}
}
