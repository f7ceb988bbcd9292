/*
 * Shows one announcement as a clickable image. Preparation copies the app URL, web URL and image
 * path from the announcement, and fails while none is set. Perform attaches a URL opener built
 * from both URLs and a remote image loader for the path. A press disables input, then opens the
 * URL inside a UI child lock.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Information
{
	public class DialogImage : Image, IAssemblyRawImage
	{
		private IDictionary _announcement;
		public IDictionary announcement {
			get {
				return _announcement;
			}
			set {
				// A reference comparison, so assigning the same dictionary again changes nothing.
				if (_announcement != value)
				{
					_announcement = value;
				}
			}
		}
		private URLOpener urlOpener;
		private string urlNormal, urlFailover, remoteImage;
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				if (announcement == null)
				{
					// Dialog assigns announcement right after instantiating; until then this
					// prepare step returns false.
					return false;
				}
				// Each entry is cast to string, so a value of another type throws here.
				this.urlNormal		= (string)announcement["url_app"];
				this.urlFailover	= (string)announcement["url_web"];
				this.remoteImage	= (string)announcement["image"];
				return true;
			});
		}
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());
			this.urlOpener = ZennoVik.Behaviours.URLOpener.AddComponentTo(this, urlNormal, urlFailover, false, false);
			ZennoVik.Behaviours.RemoteImage.AddComponentTo(
				this,
				this.remoteImage);
			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}		
		private void OnPointerDown(PointerEventData eventData)
		{
			// Input stays off during the lock, so repeated taps can't open the URL twice; the
			// third delegate turns it back on.
			this.eventReceivable = false;
			UI.ChildLock(
				delegate() {
					urlOpener.OpenURL();
				},
				null,
				delegate() {
					this.eventReceivable = true;
				},
				null);
		}

	}
}
