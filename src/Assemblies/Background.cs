/*
 * Fills the transition backdrop with a color chosen by the transition container's stencil type,
 * and sets remove protection on its raw image resource once it has performed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Transition
		{
			public class Background : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
			{
				#region Fields
				/// <summary>
				/// Ribbon and Flower share one color; a stencil type missing from this map, such as
				/// None, makes the lookup in Prepare throw KeyNotFoundException.
				/// </summary>
				static readonly Dictionary<StencilType, Color> _colorMap = new Dictionary<StencilType, Color>{
					{StencilType.Ribbon, ColorParser.RGB("ffddeb")},
					{StencilType.Flower, ColorParser.RGB("ffddeb")},
					{StencilType.Star,   ColorParser.RGB("fff7a2")},
					{StencilType.Hat,    ColorParser.RGB("acf58f")},
					{StencilType.Heart,  ColorParser.RGB("9feeff")}
				};
				#endregion

				#region Methods
				public Background()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						// The container only creates this in its Perform, after its own check that
						// stencilType is not None has passed.
						color =  _colorMap[Container.instance.stencilType];
						return true;
					});
				}

				override public IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					ResourceLoader.instance.SetRawImageRemoveProtection(resourceInformation, true);
				}
				#endregion
			}
		}
	}
}
