/*
 * Draws the full-screen tint behind the transition stencil. During preparation it takes its color
 * from the transition container's stencil type, and after Perform it marks its loaded image as
 * protected from removal.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Transition.Main {
	public class Background : Image, IAssemblyRawImage
	{
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				// Throws KeyNotFoundException if the container's stencil type is missing from
				// _colorMap. Flower and Star share one color.
				this.color = _colorMap[Container.instance.stencilType];
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			ResourceLoader.instance.SetRawImageRemoveProtection(resourceInformation, true);
		}
		
		private static readonly Dictionary<StencilType, Color> _colorMap = new Dictionary<StencilType, Color>()
		{
			{  StencilType.Ribbon, ColorParser.RGB("ffddeb") },
			{  StencilType.Flower, ColorParser.RGB("fff7a2") },
			{  StencilType.Star,   ColorParser.RGB("fff7a2") },
			{  StencilType.Hat,    ColorParser.RGB("acf58f") },
			{  StencilType.Heart,  ColorParser.RGB("9feeff") },
		};
	}
}
