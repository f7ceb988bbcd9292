/*
 * Sprite board that shows an answer and then marks it. Perform plays its appear sound, SetAnswer
 * adds a subject item picture, and SetCorrect or SetIncorrect lays an animated mark over it.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Cake.Decoration
{
	public class AnswerBoard : global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public string answer;
		public override void Prepare ()
		{
			base.Prepare ();
			this.onPrepareDelegateList.Add(() =>
				{
					return true;
				});
		}
		
		public override System.Collections.IEnumerator Perform ()
		{
			yield return base.StartCoroutine (base.Perform ());
			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Cake/Decoration/SE_ShowAnswerBoard");
		}

		public void SetAnswer(string answer){
			this.answer = answer;
			var item = Instantiate<Assemblies.Common.Subject.Item> ();
			item.spriteSheetName = "Cake/Subject/Parts01";
			item.scale = new UnityEngine.Vector3 (0.7f, 0.7f, 0f);
			// The answer string is used as a sprite name in the subject sheet and drawn at 0.7
			// scale.
			item.imageName = answer;
		}

		public void SetCorrect(){
			var correct = Instantiate<AnswerCorrect> ();
			correct.sortingOrder = 2;
		}

		public void SetIncorrect(){
			var incorrect = Instantiate<AnswerIncorrect> ();
			incorrect.sortingOrder = 2;
		}
	}
}
