/*
 * A settings-screen button with the same press sound and 0.8-to-1.0 elastic bounce as its
 * siblings. When the bounce finishes, it hands control to Root to toggle from the settings
 * container to the movie-search container.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Setting
{
	public class ButtonSearchMovie : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			sequence.InitOrLoad("PointerDownSearchMovieButton").PlaySE("Common/SE_Select_01").Add(() => {
				scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic).Add(() => {
				// The toggle runs in the last step of the sequence, so it starts only after the
				// scale-back animation has finished.
				Root.instance.ToggleContainer<SearchMovie.Container, Setting.Container>();
			}).Run();
		}
	}
}
