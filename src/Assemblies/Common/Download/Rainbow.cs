using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using System.Collections;

namespace Assemblies.Common.Download {
    /// <summary>
    /// Rainbow gauge whose fill runs from MIN_VALUE to MAX_VALUE as the download proceeds.
    /// </summary>
    public class Rainbow : Image, IAssemblySprite {
		/// <summary>
		/// The gauge.
		/// </summary>
		Gauge gauge;
        /// <summary>
        /// The gauge starts at 0.2 and ends at 0.8, so the 0.6 between them covers the whole
        /// download.
        /// </summary>
        private static readonly float MIN_VALUE = 0.2f;
        private static readonly float MAX_VALUE = 0.8f;

		/// <summary>
		/// The value.
		/// </summary>
		float prevValue;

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

            // ゲージ非表示
            alpha = 0.0f;
        }

		/// <summary>
		/// Perform this instance.
		/// </summary>
		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			gauge = Gauge.AddComponentTo(this);
		    // Shows the 0.2 starting fill before any progress is made.
		    gauge.Progress(MIN_VALUE);
		    prevValue = 0;

            // ゲージ表示
            alpha = 1.0f;
        }

		/// <summary>
		/// Proceed the specified process.
		/// </summary>
		public void Proceed(int totalValue,int remainValue) {
            // Progress is 0.6 times the completed fraction. With total 4 and remain 2 it is 0.6 *
            // 0.5 = 0.3.
            float progressValue = (MAX_VALUE - MIN_VALUE) * (1.0f - ((float)remainValue / (float)totalValue));
            // Progress receives only the change since the last call. Going from remain 3 to remain
            // 2 of 4 passes 0.3 - 0.15 = 0.15.
            float proceedValue = progressValue - prevValue;
            gauge.Progress(proceedValue);
            prevValue = progressValue;
		}
	}
}
