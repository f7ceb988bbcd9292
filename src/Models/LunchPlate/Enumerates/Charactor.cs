/*
 * Lists five characters numbered 1 to 5; zero has no member.
 */
namespace Models.LunchPlate.Enumerates
{
	/// <summary>
	/// キャラクター
	/// </summary>
	public enum Charactor
	{
		Kitty = 1,
		MyMelo,
		Purin,
		Cinnamon,
		Ribbon,
	}
}
