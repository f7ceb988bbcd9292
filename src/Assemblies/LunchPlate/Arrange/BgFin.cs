namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// Turning festive background behind the finished plate; the same as the new-arrival one.
	/// </summary>
	public class BgFin : Common.NewArrival.Bg_fin
	{
	}
}
