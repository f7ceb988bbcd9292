/*
 * A text label that shows the customer number on the settings screen, built from the device id
 * stored in player prefs.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Setting
{
	public class CustomerNumber : Text
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// The stored user device id is read when preparing. If none has been saved, -1 is
				// displayed.
				text = "お客様番号：{0}".Sprintf(PreviewLabs.PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId", -1));
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
