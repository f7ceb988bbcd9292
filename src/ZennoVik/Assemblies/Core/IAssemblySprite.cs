namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// Marks an Image assembly drawn from a sprite sheet (UnityEngine.UI.Image).
	/// </summary>
	public interface IAssemblySprite
	{
	}
}
