namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// All-incorrect title; swings down and falls away like the cake's.
	/// </summary>
	public class AnswerTitleIncorrect : Cake.Decoration.AnswerTitleIncorrect
	{
	}
}
