/*
 * A sprite mark for a correct answer. After the base performance it attaches a SpriteAnimation for
 * the "answer_correct_" sprites, with the argument 6, and plays the OK sound effect.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;

namespace Assemblies.Cake.Decoration
{
	public class AnswerCorrect:global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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
			SpriteAnimation.AddComponentTo (this, "answer_correct_", 6);
			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/SE_OK");
		}
	}
}
