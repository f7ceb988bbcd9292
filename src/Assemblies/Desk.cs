/*
 * Shows the subject desk image from the sprite sheet named by the subject model; it adds nothing
 * after the base perform step.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies
{
	namespace Common 
	{
		namespace Subject
		{
			public class Desk : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public Desk()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						// Read at prepare time, so the model must already hold the sheet name.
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
