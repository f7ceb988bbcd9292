/*
 * A home button that, when pressed, plays a select sound and an elastic press animation, then
 * sends an Escape key-up event, which the subject screen handles as a back-to-home request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace UI
		{
			public class ButtonHome : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public ButtonHome()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					// The press handler is attached only after the base perform step, so the
					// button can't be pressed before it appears.
					AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
				}

				void OnPointerDown(PointerEventData eventData)
				{
					// Input stays blocked for the whole sequence, including 0.5 seconds after the
					// Escape dispatch, so repeated taps don't send more Escape events.
					eventReceivable = false;

					sequence.InitOrLoad("PointerDownHomeButton")
						.PlaySE("Common/SE_Select_02")
						.Add(delegate()
						{
							scale =  new Vector3(0.8f, 0.8f, 1f);
						})
						.ScaleToWithWait(this, new Vector3(1f, 1f, 0.5f), 1f, EaseType.easeOutElastic, LoopType.none)
						.Add(delegate()
						{
							Root.currentRoot.keyEventManager.DispatchKeyUpEvent(KeyCode.Escape);
						})
						.Wait(0.5f)
						.Add(delegate()
						{
							eventReceivable = true;
						})
						.Run();
				}
				#endregion
			}
		}
	}
}
