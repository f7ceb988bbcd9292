/*
 * Enumerates coordinate axes and signed directions, numbered from 1 to 13 with Unknown last.
 */
namespace ZennoVik
{
	/**
	 * @brief 座標軸種別-向き
	 */
	public enum CoordinateAxis
	{
		X 				= 1,
		Y				,
		Z 				,
		W				,
		PositiveX 		, NegativeX,
		PositiveY 		, NegativeY,
		PositiveZ 		, NegativeZ,
		PositiveW 		, NegativeW,
		Unknown			,
	}
}
