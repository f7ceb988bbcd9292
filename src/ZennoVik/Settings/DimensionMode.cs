/*
 * Lists two dimension modes whose values, 2 and 3, equal the dimension count.
 */
namespace ZennoVik.Settings
{
	/**
	 * @brief 次元モード
	 */
	public enum DimensionMode
	{
		Two						= 2,
		Three					= 3
	}
}
