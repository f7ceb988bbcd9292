/*
 * Loads the current announcement and builds the dialog from the result. Offline or on API failure
 * it shows an error message; with an empty result it shows a nothing message. Either message
 * closes the screen after HIDE_DURATION. Otherwise it shows a background, a close button and an
 * image for the first announcement.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;

namespace Assemblies.Main.Information
{
	public class Dialog : Rect
	{
		private static readonly float HIDE_DURATION = 3f;

		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(()=>{
				return true;
			});
		}
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			API.OnSuccessLoadAnnouncement OnSuccessLoadAnnouncement = (json) => {
				// A null json, a missing key or a found_count of 0 all count as nothing to show.
				// The count is unboxed as long, so it must be stored as a long.
				if (json == null || json["found_count"] == null || (long)json["found_count"] == 0 || json["announcement_list"] == null)
				{
					this.Instantiate<DialogMessage>().text = I18N.GetString("Dialog.Information.Message.Nothing");
					Container.instance.Hide(Dialog.HIDE_DURATION);
				}
				else
				{
					IList announcement_list = json["announcement_list"] as IList;
					this.Instantiate<DialogBackground>();
					this.Instantiate<ButtonClose>();
					DialogImage image = this.Instantiate<DialogImage>();
					// Only the first entry of announcement_list is shown; DialogImage reads it in
					// its prepare delegate.
					image.announcement = announcement_list[0] as IDictionary;
				}
			};
			API.OnFailureLoadAnnouncement OnFailureLoadAnnouncement = () => {
				// Takes on the container's size before the error message is added.
				size = Container.instance.size;
				this.Instantiate<DialogMessage>().text = I18N.GetString("Dialog.Information.Message.Error");
				Container.instance.Hide(Dialog.HIDE_DURATION);
			};
			if (HTTP.isConnected == true)
			{
				API.GetAnnouncement(OnSuccessLoadAnnouncement, OnFailureLoadAnnouncement);
			}
			else
			{
				// When offline, the same failure path runs without calling the API.
				OnFailureLoadAnnouncement();
			}
		}
	}
}
