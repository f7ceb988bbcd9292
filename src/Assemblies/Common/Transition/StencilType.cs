namespace Assemblies.Common.Transition
{
	/*
	 * 幾何選択肢（フラット形状）
	 */
	public enum StencilType
	{
		/// <summary>
		/// Values start at 1, so a default of 0 is not a valid stencil.
		/// </summary>
		Ribbon = 1,
		Flower = 2,
		Hat = 3,
		Star = 4,
		Heart = 5,
		None = 0	// no stencil chosen yet
	}
}
