using ZennoVik.Assemblies.Core;

namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// Plain cover laid over the plate before the all-incorrect title.
	/// </summary>
	public class BgBlank : Image, IAssemblySprite
	{
	}
}
