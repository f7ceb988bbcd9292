/*
 * Builds a tag image holding three ItemNumber children and passes show and page updates on to
 * them. Perform first runs the base setup and then creates the children with ids 1 to 3. Show and
 * SetPage use those fields, so they must wait until Perform has finished. Show fades the tag in
 * over 0.25 s, then shows all three numbers and holds for another 0.25 s.
 */
namespace Assemblies.Common.NewArrivalShelf
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using UnityEngine;

	public class ItemNumberTag : Image, IAssemblySprite
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			this.num1 = this.Instantiate<ItemNumber>();
			this.num1.id = 1;
			// The children sit 164 units apart on x (-164, 0, 164) and share y -15, so number 2 is
			// centred on the tag with one neighbour on each side.
			this.num1.position = new Vector2(
				-164f,
				-15f
			);

			this.num2 = this.Instantiate<ItemNumber>();
			this.num2.id = 2;
			this.num2.position = new Vector2(
				0f,
				-15f
			);

			this.num3 = this.Instantiate<ItemNumber>();
			this.num3.id = 3;
			this.num3.position = new Vector2(
				164f,
				-15f
			);
		}
		#endregion

		#region IAssemblySprite implements
		public void Show()
		{
			this.sequence.InitOrLoad("ShowNumberTag")
				.FadeIn(
					this,
					0.25f,
					EaseType.easeInOutSine,
					LoopType.none
				)
				.Add(() => {
					this.num1.Show();
					this.num2.Show();
					this.num3.Show();
				})
				.Wait(0.25f)
				.Run();
		}
		#endregion

		#region public/protected functions
		public void SetPage()
		{
			this.num1.SetPage();
			this.num2.SetPage();
			this.num3.SetPage();
		}
		#endregion

		#region private properties
		private ItemNumber num1;
		private ItemNumber num2;
		private ItemNumber num3;
		#endregion
	}
}
