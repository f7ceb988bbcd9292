using UnityEngine;
using UnityEngine.UI;
using ZennoVik.Utilities;
using ZennoVik.Libraries;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// InputField の実装 を提供する クラスです。
	/// このコンポーネントを直接、アタッチせずに、
	/// 継承をして使用する想定です。
	/// </summary>
	public class InputField : Image
	{
		// プロパティ

		private UnityEngine.UI.InputField _uiInputField = null;
		/// <summary>
		/// InputField コンポーネント を取得／設定します。
		/// </summary>
		/// <value>InputField コンポーネント</value>
		public UnityEngine.UI.InputField uiInputField { 
			get {
				return _uiInputField;
			}
			set {
				if (_uiInputField != value) {
					_uiInputField = value;
				}
			}
		}
		/// <summary>
		/// ラベル を取得／設定します。
		/// </summary>
		/// <value>ラベル</value>
		private Text _textAssembly = null;
		[SerializeField]
		private GameObject _textAssemblyPrefab = null;
		/// <summary>
		/// ラベルの表示情報 の プレハブを取得／設定します。
		/// </summary>
		/// <value>ラベルの表示情報 の プレハブ</value>
		public GameObject textAssemblyPrefab {
			get {
				return _textAssemblyPrefab;
			}
			set {
				if (this._textAssemblyPrefab != value) {
					this._textAssemblyPrefab = value;
				}
			}
		}
		[SerializeField]
		private UnityEngine.UI.InputField.InputType _inputType;
		public UnityEngine.UI.InputField.InputType inputType {
			get {
				return _inputType;
			}
			set {
				if (_inputType != value) {
					_inputType = value;
				}
			}
		}
		[SerializeField]
		private UnityEngine.UI.InputField.ContentType _contentType;
		public UnityEngine.UI.InputField.ContentType contentType {
			get {
				return _contentType;
			}
			set {
				if (_contentType != value) {
					_contentType = value;
				}
			}
		}
		[SerializeField]
		private UnityEngine.UI.InputField.LineType _lineType;
		public UnityEngine.UI.InputField.LineType lineType {
			get {
				return _lineType;
			}
			set {
				if (_lineType != value) {
					_lineType = value;
				}
			}
		}


		// Assembly Function

		public override void Prepare ()
		{
			base.Prepare ();

			onPrepareDelegateList.Add (
				delegate {

					// ラベルの表示情報 が未定義の場合
					if (null == _textAssemblyPrefab) {
						return false;
					}

					// TextField の複製
					InitializeTextFieldComponent ();
					
					return true;
				});
			onPrepareDelegateList.Add (
				delegate {
					// コンポーネント情報 が未定義の場合
					if (null == _uiInputField || null == _textAssembly || null == _textAssembly.uiText) {
						return false;
					}

					ApplyInputFieldProperties ();

					return true;
				});
		}

		/// <summary>
		/// TextField の複製
		/// </summary>
		private void InitializeTextFieldComponent ()
		{
			// 必須コンポーネントを追加
			_textAssembly = Instantiate<Text> (
				prefab: _textAssemblyPrefab
			);

			// 必須コンポーネントを追加
			uiInputField = gameObject.AddComponentOnce<UnityEngine.UI.InputField> ();
		}
		private void ApplyInputFieldProperties ()
		{
			// Content type goes last: setting input or line type switches a preset such as
			// Password to Custom, while a preset sets the input and line types it needs.
			uiInputField.inputType = this.inputType;
			uiInputField.lineType = this.lineType;
			uiInputField.contentType = this.contentType;
			uiInputField.textComponent = _textAssembly.uiText;
		}
	}
}
