using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// Board showing one requested dish, with a mark for right or wrong laid over it.
	/// </summary>
	public class AnswerBoard : Image, IAssemblySprite
	{
		/// <summary>
		/// The requested dish, e.g. "main_icon_03"; also its sprite name in the subject sheet.
		/// </summary>
		public string answer = "";

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			ResourceLoader.instance.PlaySE("Common/Subject/SE_ShowBoard");
		}

		public void SetAnswer(string answer)
		{
			this.answer = answer;
			var item = Instantiate<Common.Subject.Item>();
			item.spriteSheetName = "LunchPlate/Subject/Parts01";
			item.scale = new UnityEngine.Vector3(0.7f, 0.7f, 1f);
			item.imageName = answer;
		}

		// The marks are the ones the cake and ice boards use; sorting order 2 lays them over the board.
		public void SetCorrect()
		{
			Instantiate<Cake.Decoration.AnswerCorrect>().sortingOrder = 2;
		}

		public void SetIncorrect()
		{
			Instantiate<Cake.Decoration.AnswerIncorrect>().sortingOrder = 2;
		}
	}
}
