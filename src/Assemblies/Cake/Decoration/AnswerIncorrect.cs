/*
 * A sprite mark for a wrong answer. After the base performance it attaches a SpriteAnimation for
 * the "answer_incorrect_" sprites, with the argument 8, and plays the NG sound effect.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;

namespace Assemblies.Cake.Decoration
{
	public class AnswerIncorrect:global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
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
			SpriteAnimation.AddComponentTo (this, "answer_incorrect_", 8);
			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/SE_NG");
		}
	}
}
