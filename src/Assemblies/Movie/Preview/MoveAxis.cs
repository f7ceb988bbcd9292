namespace Assemblies
{
	/**
	 * @brief スクロール方向
	 */
	public enum MoveAxis
	{
		/// <summary>
		/// The values carry a sign, so they can be used as a scroll direction multiplier.
		/// </summary>
		Left	= 1,
		Right 	= -1
	}
}
