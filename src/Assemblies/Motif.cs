/*
 * Shows the motif image from the sprite sheet named by the subject model, read when it prepares;
 * it adds nothing after the base perform step.
 */
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Subject
		{
			public class Motif : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public Motif()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						spriteSheetName = Models.Common.Subject.instance.spriteSheetName;
						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());
				}
				#endregion
			}
		}
	}
}
