/*
 * Turns hex color codes into Unity Color values. Each pair of hex digits is parsed as a byte and
 * divided by 255 to give a channel between 0 and 1. RGB expects three pairs, and RGBA expects four
 * with alpha last.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace ZennoVik
{
	namespace Utilities
	{
		public static class ColorParser
		{
			public static Color RGB( string rgb )
			{
				// Accepts an optional '#' and exactly six hex digits in either case. Anything
				// else, including three-digit shorthand, throws ZennoVikException, and a null
				// string throws from Regex.
				if( ! Regex.IsMatch( rgb, @"^#?[a-f0-9]{6}$", RegexOptions.IgnoreCase ) ) throw new ZennoVikException( "Invalid color code: [{0}]".Sprintf( rgb ) );
				
				var matches = Regex.Match( rgb, @"^#?([a-f0-9]{2})([a-f0-9]{2})([a-f0-9]{2})$", RegexOptions.IgnoreCase );
				var R = Int32.Parse( matches.Groups[1].Value, System.Globalization.NumberStyles.HexNumber );
				var G = Int32.Parse( matches.Groups[2].Value, System.Globalization.NumberStyles.HexNumber );
				var B = Int32.Parse( matches.Groups[3].Value, System.Globalization.NumberStyles.HexNumber );
				// For example, "#FF8000" gives 255, 128 and 0, which becomes about (1.0, 0.502,
				// 0.0), with Color's default alpha of 1.
				return new Color( R / 255.0f, G / 255.0f, B / 255.0f );
			}
			
			public static Color RGBA( string rgba )
			{
				// Has the same rules as RGB but needs exactly eight digits, so a six-digit code
				// throws here.
				if( ! Regex.IsMatch( rgba, @"^#?[a-f0-9]{8}$", RegexOptions.IgnoreCase ) ) throw new ZennoVikException( "Invalid color code: [{0}]".Sprintf( rgba ) );
				
				var matches = Regex.Match( rgba, @"^#?([a-f0-9]{2})([a-f0-9]{2})([a-f0-9]{2})([a-f0-9]{2})$", RegexOptions.IgnoreCase );
				var R = Int32.Parse( matches.Groups[1].Value, System.Globalization.NumberStyles.HexNumber );
				var G = Int32.Parse( matches.Groups[2].Value, System.Globalization.NumberStyles.HexNumber );
				var B = Int32.Parse( matches.Groups[3].Value, System.Globalization.NumberStyles.HexNumber );
				var A = Int32.Parse( matches.Groups[4].Value, System.Globalization.NumberStyles.HexNumber );
				// For example, "00000080" gives black with alpha 128/255, which is about 0.502.
				return new Color( R / 255.0f, G / 255.0f, B / 255.0f, A / 255.0f );
			}
		}
	}
}
