namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// Marks an Image assembly drawn from a single texture (UnityEngine.UI.RawImage).
	/// </summary>
	public interface IAssemblyRawImage
	{
	}
}
