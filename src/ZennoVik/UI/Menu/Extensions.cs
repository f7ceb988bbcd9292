/*
 * Finds the Item component on an assembly's object or its parents.
 */
using UnityEngine;

namespace ZennoVik.UI.Menu
{
	public static class Extensions
	{
		public static Item GetItem(this Assemblies.Base self)
		{
			return self.gameObject.GetComponentInParent<Item>();
		}
	}
}
