/*
 * Frame image of a category row that switches between selected and normal sprites when its
 * MainCategory toggles.
 */
namespace Assemblies.Main.SearchMovie
{
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	
	public class MainCategoryBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		private MainCategoryNextPointer nextPointer;
		public MainCategoryBackground() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
		}
		/// <summary>
		/// true shows frame_category_selected and false shows frame_category; nothing here sets the
		/// sprite before the first call.
		/// </summary>
		public void Toggle(bool selection)
		{
			if (selection)
			{
				this.imageName = "frame_category_selected";
			}
			else
			{
				this.imageName = "frame_category";
			}
		}
	}
}
