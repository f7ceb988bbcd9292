/*
 * Lists 2D and 3D modes, valued 2 and 3 to match the dimension.
 */
namespace ZennoVik.Assemblies
{
	/**
	 * @brief 次元モード
	 */
	public enum DimensionMode
	{
		Unity2D = 2,
		Unity3D = 3
	}
}
