/*
 * OK button on the gauge. On pointer down it checks the parent gauge's canNext, and if it is set
 * it plays a button sound, advances the decoration process and destroys the gauge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using Models.Cookie;
using Assemblies.Cookie;
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class GaugeButtonOK :
		Image, IAssemblySprite
	{
		// Single Sprite

		public Gauge parent;
		
		public override void Prepare ()
		{
			base.Prepare ();
			
			onPrepareDelegateList.Add (delegate() {
				// Preparation does not complete while parent is null; Gauge assigns it right after
				// creating this button.
				if (parent == null) {
					return false;
				}

				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());

			AddEventHandler (EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown (PointerEventData eventData)
		{
			// Presses before the gauge is full do nothing, with no sound.
			if (parent.canNext) {
				SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE ("Common/SE_button_01");
				Container.instance.NextProcess ();
				parent.Hide ();
			}
		}
	}
}
