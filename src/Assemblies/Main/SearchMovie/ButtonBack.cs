/*
 * Back button for the movie search screen. On pointer-down it plays a sound and a bounce
 * animation, then asks the search Container to handle back navigation.
 */
namespace Assemblies.Main.SearchMovie
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using ZennoVik.Utilities;
	
	public class ButtonBack : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public ButtonBack() : base()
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
			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			// Disabled during the animation and re-enabled after the back handler, because the
			// screen may stay up when back only hides the result window.
			this.eventReceivable = false;
			this.sequence.InitOrLoad("PointerDownBackButton", false, -1).PlaySE("Common/SE_Select_02", null, false).Add(delegate()
			{
				this.scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}
			).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none).Add(delegate()
			{
				Container.instance.OnSingleTapBackButton();
				this.eventReceivable = true;
			}
			).Run();
		}
	}
}
