/*
 * Component type that adds nothing to Image and behaves as it does.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.Assemblies.Components
{
	public class RawImage : Image
	{
	}
}
