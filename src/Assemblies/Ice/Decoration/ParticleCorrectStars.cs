namespace Assemblies.Ice.Decoration
{
	/// <summary>
	/// Star burst on a correct answer; behaves like the cake's and removes itself.
	/// </summary>
	public class ParticleCorrectStars : Cake.Decoration.ParticleCorrectStars
	{
	}
}
