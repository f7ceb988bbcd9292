/*
 * Abstract base for textured UI parts: during Prepare it adds a CanvasRenderer and waits until the
 * reference is set. It keeps a draw color and leaves writing it to the abstract ApplyColor that
 * subclasses implement. Color changes and alpha updates both end in ApplyColor. ColorTo and
 * ColorToDirect hand the tween to the shared Tween utility.
 */
using UnityEngine;
using Application = UnityEngine.Application;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// テクスチャー表示系の 機能を提供する クラスです。
	/// このコンポーネントを直接、アタッチせずに、
	/// 継承をして使用する想定です。
	/// </summary>
	public abstract class Graphic : Rect
	{
		// プロパティ

		private CanvasRenderer _canvasRenderer;
		public CanvasRenderer canvasRenderer { 
			get {
				return _canvasRenderer;
			}
			set {
				if (_canvasRenderer != value) {
					_canvasRenderer = value;
				}
			}
		}
		[SerializeField]
		private Color _color = Color.white;
		/// <summary>
		/// スプライトの描画色を取得／設定します。
		/// </summary>
		/// <value>色.</value>
		public Color color {
			get {
				return _color;
			}
			set {
				// ApplyColor runs only when the value actually changes; assigning the same color
				// does nothing.
				if (this._color != value) {
					this._color = value;
					ApplyColor ();
				}
			}
		}


		// Function

		public override void Prepare ()
		{
			base.Prepare ();

			onPrepareDelegateList.Add (
				delegate {
					InitializeGraphicComponent ();

					return true;
				});
			onPrepareDelegateList.Add (
				delegate {
					// コンポーネント情報 が未定義の場合
					if (null == canvasRenderer) {
						return false;
					}

					return true;
				});
		}

		public override void OnValidate ()
		{
			base.OnValidate ();

			// Sorting is reapplied only in play mode, so inspector edits made outside play mode
			// are not pushed.
			if (Application.isPlaying == true) {
				// CanvasGroup に 設定した情報を反映
				ApplySorting ();
			}
		}

		protected internal override void ApplyAlpha ()
		{
			if (Application.isPlaying == true) {

				// コンポーネント情報 が未定義の場合
				if (null == uCanvasGroup) {
					// Without a CanvasGroup, alpha is folded into the stored color. Writing _color
					// directly skips the setter, so ApplyColor runs only once, on the next line.
					var color = this.color;
					color.a = alpha;
					this._color = color;
				}

				// プロパティ情報 を反映
				ApplyColor ();

				base.ApplyAlpha ();
			}
		}

		/// <summary>
		/// 描画色 を反映します。
		/// </summary>
		protected internal abstract void ApplyColor ();

		private void InitializeGraphicComponent ()
		{
			canvasRenderer = gameObject.AddComponentOnce<CanvasRenderer> ();
		}

		/// <summary>
		/// 色を遷移させます。
		/// </summary>
		/// <returns>Tween の 遷移管理 インスタンス配列</returns>
		/// <param name="from">遷移 開始時の色</param>
		/// <param name="to">遷移 完了時の色</param>
		/// <param name="duration">遷移にかかる秒数</param>
		/// <param name="easeType">遷移タイプ</param>
		public ZennoVik.Tweens.Base[] ColorTo (Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none)
		{
			return ZennoVik.Utilities.Tween.ColorTo (this, from, to, duration, easeType, loopType);
		}
		public ZennoVik.Tweens.Base ColorToDirect (Color from, Color to, float duration, EaseType easeType = EaseType.easeOutSine, LoopType loopType = LoopType.none)
		{
			return ZennoVik.Utilities.Tween.ColorToDirect (this, from, to, duration, easeType, loopType);
		}
	}
}
