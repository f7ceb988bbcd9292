/*
 * Shows the subject's animated character from the model's current sprite sheet, scaled to 67% for
 * sheets whose name contains "Ice", and adds a sprite animation once it has performed.
 */
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Behaviours;

namespace Assemblies
{
	namespace Common 
	{
		namespace Subject
		{
			public class Chara : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public Chara()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						spriteSheetName = Models.Common.Subject.instance.spriteSheetName;

						// IndexOf returns -1 when the text is absent, so this is a case-sensitive
						// contains test.
						if(spriteSheetName.IndexOf("Ice") != -1)
						{
							scale    *= 0.67f;
						}

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					SpriteAnimation.AddComponentTo(this, "chara_", 2, true, true);
				}
				#endregion
			}
		}
	}
}
