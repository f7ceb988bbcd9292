/*
 * Holds one float and lets the subclass decide its unit. DegAngle treats it as degrees and
 * RadAngle as radians, and each converts to the other unit through Unity's Mathf factors.
 */
using UnityEngine;

namespace ZennoVik
{
	namespace Utilities
	{
		public abstract class Angle
		{
			private float _theta;

			public float theta
			{
				get {
					return _theta;
				}
				set {
					if( _theta != value )
					{
						_theta = value;
					}
				}
			}

			public abstract float ToDegree();
			public abstract float ToRadian();

			/// <summary>
			/// The factories only pick the unit, so Degree(180).ToRadian() gives about 3.14159, and
			/// Radian(3.14159f).ToDegree() gives about 180.
			/// </summary>
			public static DegAngle Degree( float theta )
			{
				return new DegAngle( theta );
			}
			public static RadAngle Radian( float theta )
			{
				return new RadAngle( theta );
			}

			protected Angle() {}
		}

		public class DegAngle : Angle
		{
			public DegAngle( float theta )			{
				base.theta = theta;
			}
			public override float ToDegree()
			{
				return theta;
			}
			public override float ToRadian()
			{
				return theta * Mathf.Deg2Rad;
			}
		}
		public class RadAngle : Angle
		{
			public RadAngle( float theta )
            {
                base.theta = theta;
            }
			public override float ToDegree()
			{
				return theta * Mathf.Rad2Deg;
			}
			public override float ToRadian()
			{
				return theta;
			}
		}
	}
}
