using ZennoVik.Assemblies.Core;

namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// Background of the arranging screen (raw image).
	/// </summary>
	public class Background : Image, IAssemblyRawImage
	{
	}
}
