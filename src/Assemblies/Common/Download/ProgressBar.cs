using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Download {
	/// <summary>
	/// Progress bar.
	/// </summary>
	public class ProgressBar : Rect {
        /// <summary>
        /// Child parts, created in Perform; Proceed must not be called before Perform has run.
        /// </summary>
        Rainbow rainbow;
        Glitter glitter;

		public ProgressBar() {}

		/// <summary>
		/// -1 means "not set yet", and Prepare stays unready until a caller assigns a real total.
		/// </summary>
		private int _totalValue = -1;
		/// <summary>
		/// The total value.
		/// </summary>
		public int totalValue {
			get {
				return _totalValue;
			}
			set {
				if (_totalValue != value ) {
					_totalValue = value;
				}
			}
		}

		/// <summary>
		/// Counts down from totalValue; it is reset to totalValue once preparation succeeds.
		/// </summary>
		private int _remainValue = -1;
		/// <summary>
		/// The remain value.
		/// </summary>
		public int remainValue {
			get {
				return _remainValue;
			}
			set {
				if (_remainValue != value ) {
					_remainValue = value;
				}
			}
		}		

		/// <summary>
		/// Prepare this instance.
		/// </summary>
		public override void Prepare() {
			base.Prepare();

			// 準備完了の条件を記述します.
			// 条件が増えた場合は, この部分に機能を追記してください.
			onPrepareDelegateList.Add(()=>{
				// Preparation waits until a total has been supplied.
				if ( totalValue == -1 ) {
					return false;
				}
				
				// Starts the countdown full, so the first Proceed leaves totalValue - 1 remaining.
				remainValue = totalValue;
				
				return true;
			});
		}

		/// <summary>
		/// Perform this instance.
		/// </summary>
		public override IEnumerator Perform() {
			// この部分で, Instantiateによってこの要素が持つ子供の情報(Viewの情報)を取得します.
			yield return StartCoroutine(base.Perform());

            // 子要素の初期化
            rainbow = Instantiate<Rainbow>();
            glitter = Instantiate<Glitter>();
		}

        /// <summary>
        /// Advances one unit and passes the new counts to both child effects, so they stay in step.
        /// </summary>
        public void Proceed() {
            remainValue -= 1;
            rainbow.Proceed(totalValue, remainValue);
            glitter.Proceed(totalValue, remainValue);
        }
    }
}
