using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Download
{
	/// <summary>
	/// Progress percentage.
	/// </summary>
	public class ProgressPercentage : Text {
		/// <summary>
		/// Percentage readout for the download screen; it is filled only through SetText.
		/// </summary>
		public ProgressPercentage() {}

		/// <summary>
		/// Prepare this instance.
		/// </summary>
		public override void Prepare() {
			base.Prepare();

			// 準備完了の条件を記述します.
			// 条件が増えた場合は, この部分に機能を追記してください.
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		/// <summary>
		/// Perform this instance.
		/// </summary>
		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

        /// <summary>
        /// totalValue must be above zero. The result is truncated, not rounded: total 3 and remain
        /// 2 give 33%.
        /// </summary>
        public void SetText(int totalValue, int remainValue) {
            text = "{0}%".Sprintf((int)((float)(totalValue - remainValue) / (float)totalValue * 100.0f));
        }
	}
}
