using System;

namespace MsgPack
{
	/// <summary>
	///		Provides message pack type specific values.
	/// </summary>
	public enum TypePrefixes : byte
	{
		/// <summary>
		/// The fix formats carry their value in the low bits of the prefix byte.
		/// </summary>
		PositiveFixNum 		=   0,	// 0xxxxxxx
		NegativeFixNum		= 224,	// 111xxxxx

		Nil					= 192,	// 0xc0
		False				= 194,	// 0xc2
		/// <summary>
		/// True is False+1, so bit 0 of the prefix holds the bool value.
		/// </summary>
		True				= 195,	// 0xc3 (falseと隣接させて boolに低位ビット (ビット0 = 0 or 1)を割り当て)

		Float				= 202,	// 0xca
		Double				= 203,	// 0xcb

		UInt8				= 204,	// 0xcc
		UInt16				= 205,	// 0xcd
		UInt32				= 206,	// 0xce
		UInt64				= 207,	// 0xcf

		Int8				= 208,	// 0xd0
		Int16				= 209,	// 0xd1
		Int32				= 210,	// 0xd2
		Int64				= 211,	// 0xd3

		Raw16				= 218,	// 0xda
		Raw32				= 219,	// 0xdb

		Array16				= 220,	// 0xdc
		Array32				= 221,	// 0xdd

		Map16				= 222,	// 0xde
		Map32				= 223,	// 0xdf

		/// <summary>
		/// The fixed-size formats put the length in the low bits, e.g. FixArray uses 4 bits for up
		/// to 15 elements.
		/// </summary>
		FixRaw				= 160,	// 101xxxxx

		FixArray			= 144,	// 1001xxxx

		FixMap				= 128	// 1000xxxx
	}
}
