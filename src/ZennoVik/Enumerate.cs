/*
 * Generic enum helpers: pick a random value, parse a name, or count the declared values.
 */
using System;
using UnityEngine;

namespace ZennoVik
{
	namespace Utilities
	{
		public class Enumerate
		{
			public static T GetRandom<T>()
			{
				var array = System.Enum.GetValues( typeof( T ) );
				// Unity's integer Random.Range excludes the upper bound, so any index from 0 to
				// Length-1 can be picked.
				return ( T )array.GetValue( UnityEngine.Random.Range( 0, array.Length ) );
			}
			
			public static T Parse<T>( string enumString )
			{
				return (T)System.Enum.Parse( typeof( T ) , enumString);
			}
			
			public static int Count<T>()
			{
				return System.Enum.GetValues( typeof( T ) ).Length;
			}
		}
	}
}
