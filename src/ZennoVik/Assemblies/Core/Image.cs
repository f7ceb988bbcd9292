/*
 * Shows a sprite or raw texture for an assembly that implements IAssemblySprite, IAssemblyRawImage
 * or both; Awake rejects any other subclass. Prepare adds the matching Unity UI component, hides
 * it with a clear color and asks the ResourceLoader for the named image. AfterPrepare then holds
 * until hasCompleteLoadImage is set, unless skipWaitForLoadImage is on. Setting imageName or
 * spriteSheetName reloads through LoadImage, which does nothing before the UI components exist.
 * ApplyColor tints those components using the alpha property. OnDestroy frees the textures,
 * sprites, materials and components when no resourceInformation is set.
 */
using UnityEngine;
using Application = UnityEngine.Application;
using UnityEngine.UI;
using ZennoVik.Assemblies.Components;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using System;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// 画像の表示 を提供する クラスです。
	/// 本コンポーネントを直接アタッチすることはありません。
	/// </summary>
	public class Image : Graphic
	{
		// プロパティ

		private UnityEngine.UI.Image _uiSprite = null;
		/// <summary>
		/// USpriteコンポーネントを取得／設定します。
		/// </summary>
		/// <value>USprite コンポーネント</value>
		public UnityEngine.UI.Image uiSprite { 
			get {
				return _uiSprite;
			}
			set {
				if (_uiSprite != value) {
					_uiSprite = value;
				}
			}
		}
		private UnityEngine.UI.RawImage _uiRawImage = null;
		/// <summary>
		/// URawImageコンポーネントを取得／設定します。
		/// </summary>
		/// <value>URawImage コンポーネント</value>
		public UnityEngine.UI.RawImage uiRawImage { 
			get {
				return _uiRawImage;
			}
			set {
				if (_uiRawImage != value) {
					_uiRawImage = value;
				}
			}
		}
		private SpriteSheet _ksSpriteSheet = null;
		public SpriteSheet ksSpriteSheet {
			get {
				return _ksSpriteSheet;
			}
			set {
				if (_ksSpriteSheet != value) {
					_ksSpriteSheet = value;
				}
			}
		}
		private ZennoVik.Assemblies.Components.RawImage _ksRawImage = null;
		public ZennoVik.Assemblies.Components.RawImage ksRawImage {
			get {
				return _ksRawImage;
			}
			set {
				if (_ksRawImage != value) {
					_ksRawImage = value;
				}
			}
		}
		[SerializeField]
		private string _imageName = string.Empty;
		/// <summary>
		/// USpriteコンポーネント（UnityEngine.UI.Image）にアタッチしている
		/// Spriteを取得／設定 します。
		/// </summary>
		/// <value>スプライトの名前</value>
		public string imageName {
			get {
				return _imageName;
			}
			set {
				if (_imageName != value) {
					_imageName = value;
					LoadImage ();
				}
			}
		}
		[SerializeField]
		private string _spriteSheetName = string.Empty;
		/// <summary>
		/// スプライトシートの名前を取得／設定 します。
		/// </summary>
		/// <value>スプライトシートの名前</value>
		public string spriteSheetName {
			get {
				return _spriteSheetName;
			}
			set {
				if (_spriteSheetName != value) {
					_spriteSheetName = value;
					LoadImage ();
				}
			}
		}
		[SerializeField]
		private Vector2 _imageSize = Vector2.zero;
		/// <summary>
		/// スプライトのサイズを取得／設定します。
		/// </summary>
		/// <value>スプライトのサイズ</value>
		public Vector2 imageSize {
			get {
				return _imageSize;
			}
			set {
				if (_imageSize != value) {
					_imageSize = value;
				}
			}
		}
		[SerializeField]
		private UnityEngine.UI.Image.Type _spriteType;
		/// <summary>
		/// スプライトの種類（Image Type）を取得／設定します。
		/// </summary>
		/// <value>スプライトの種類</value>
		public UnityEngine.UI.Image.Type spriteType {
			get {
				return _spriteType;
			}
			set {
				if (_spriteType != value) {
					_spriteType = value;
				}
			}
		}
		[SerializeField]
		private Vector4 _spriteBorder = Vector4.zero;
		/// <summary>
		/// プログレスバーにスプライトを描画する領域
		/// （X/上枠線の幅、Y/下枠線の幅、Z/左枠線の幅、W/右枠線の幅）を取得／設定します。
		/// </summary>
		/// <value>スプライトのボーダー</value>
		public Vector4 spriteBorder {
			get {
				return _spriteBorder;
			}
			set {
				if (_spriteBorder != value) {
					_spriteBorder = value;
				}
			}
		}
		[SerializeField]
		private bool _skipWaitForLoadImage = false;
		/// <summary>
		/// スプライトのロードを待つかどうかを取得／設定 します。
		/// </summary>
		/// <value>スプライトのロードを待つかどうか</value>
		public bool skipWaitForLoadImage {
			get {
				return _skipWaitForLoadImage;
			}
			set {
				if (this._skipWaitForLoadImage != value) {
					this._skipWaitForLoadImage = value;
				}
			}
		}
		private bool _hasCompleteLoadImage = false;
		public bool hasCompleteLoadImage {
			get {
				return _hasCompleteLoadImage;
			}
			set {
				if (_hasCompleteLoadImage != value) {
					_hasCompleteLoadImage = value;
				}
			}
		}


        // MonoBehaviour Function

        public override void Awake ()
        {
            base.Awake ();

            // イメージ系のインターフェースを実装していない場合は処理中断
            if (this is IAssemblySprite == false && this is IAssemblyRawImage == false) {
                // Destroy only removes the object at the end of the frame, while the throw stops
                // Awake at once, including any subclass code after base.Awake.
                Destroy (gameObject);
                throw new ZennoVikException ("Image 系 Assembly クラスは IAssemblySprite か IAssemblyRawImage を実装してください。");
            }
        }

		// Assembly Function

		public override void Prepare ()
		{
			base.Prepare ();

			onPrepareDelegateList.Add (
				delegate {

					// 必須コンポーネント の追加
					InitializeImageComponent ();

					return true;
				});
			onPrepareDelegateList.Add (
				delegate {
					
					// コンポーネント情報 が未定義の場合
					if (null == uiSprite && null == uiRawImage) {
						return false;
					}

                    // Clear color keeps the component invisible until the loaded image and a real
                    // color are applied.
                    if (this is IAssemblySprite == true)
                    {
                        // イメージを不可視に設定
                        uiSprite.color = Color.clear;
                    }
					// A sprite needs both a sheet and an image name; a raw image below needs only
					// imageName.
					if (this is IAssemblySprite == true && 
                        false == string.IsNullOrEmpty(spriteSheetName) &&
                        false == string.IsNullOrEmpty(imageName)) {
						
						// 指定した画像を UI にセット する
						LoadImageAsSprite ();
					}

                    if (this is IAssemblyRawImage == true)
                    {
                        // イメージを不可視に設定
                        uiRawImage.color = Color.clear;
                    }
					// A class implementing both interfaces gets both components, and both loads
					// are requested.
					if (this is IAssemblyRawImage == true && 
                        false == string.IsNullOrEmpty(imageName)) {

						// 指定した画像を UI にセット する
						LoadImageAsRawImage ();
					}

					return true;
				});
		}
		public override void AfterPrepare ()
		{
			base.AfterPrepare ();

			onAfterPrepareDelegateList.Add (
				delegate {
					// Holds AfterPrepare until the load is marked complete, unless
					// skipWaitForLoadImage is true.
					if (false == skipWaitForLoadImage && false == hasCompleteLoadImage) {
						return false;
					}

					return true;
				});
		}

		public void LoadImage ()
		{
			// Cleared before each request, so AfterPrepare waits for the new image rather than a
			// previous one.
			hasCompleteLoadImage = false;

			if (this is IAssemblySprite == true && null != _uiSprite) {

				// 指定した画像を UI にセット する
				LoadImageAsSprite ();
			}
			if (this is IAssemblyRawImage == true && null != _uiRawImage) {

				// 指定した画像を UI にセット する
				LoadImageAsRawImage ();
			}
		}

		protected internal override void ApplyColor ()
		{
			var color = this.color;
			// The color's own alpha is replaced by the alpha property. A component whose material
			// is null is left untouched.
			color.a = alpha;

			// IAssemblySprite を実装している場合
			if (this is IAssemblySprite == true && null != _uiSprite && null != uiSprite.material) {
				// Image に 色を反映
				uiSprite.color = color;
			}

			// IAssemblyRawImage を実装している場合
			if (this is IAssemblyRawImage == true && null != _uiRawImage && null != uiRawImage.material) {
				// RawImage に 色を反映
				uiRawImage.color = color;
			}
		}
		public void ChangeImage (string imageName, string spriteSheetName = null)
		{
			// A null or empty sheet name keeps the current sheet. Example: with sheet "ui",
			// ChangeImage("b") loads "b" from "ui".
			if (false == string.IsNullOrEmpty (spriteSheetName)) {
				_spriteSheetName = spriteSheetName;
			}
			// Writing the fields directly bypasses the setters, so LoadImage is not also
			// triggered. Unlike LoadImage, this path neither resets hasCompleteLoadImage nor
			// checks play mode or empty names.
			_imageName = imageName;

			// IAssemblySprite を実装している場合
			if (this is IAssemblySprite == true) {
				SingletonMonoBehaviour<ResourceLoader>
					.instance
					.LoadImage (this, this.imageName, this.spriteSheetName);
			}
			// IAssemblyRawImage を実装している場合
			if (this is IAssemblyRawImage == true) {
				SingletonMonoBehaviour<ResourceLoader>
					.instance
					.LoadImage (this, this.imageName);
			}
		}
		private void LoadImageAsSprite ()
		{
			// スプライトシートが指定されている かつ 画像が指定されている場合
			if (Application.isPlaying == true &&
				false == string.IsNullOrEmpty (spriteSheetName) && 
				false == string.IsNullOrEmpty (imageName)) {
				// Skipped outside play mode or when either name is empty.
				SingletonMonoBehaviour<ResourceLoader>.instance.LoadImage (this, imageName, spriteSheetName);
			}
		}
		private void LoadImageAsRawImage ()
		{
			// 画像が指定されている場合
			if (Application.isPlaying == true && false == string.IsNullOrEmpty (imageName)) {
				SingletonMonoBehaviour<ResourceLoader>.instance.LoadImage (this, imageName);
			}
		}

		/// <summary>
		/// イメージ系コンポーネント の追加
		/// </summary>
		private void InitializeImageComponent ()
		{
			// 必須コンポーネントを追加
			if (this is IAssemblySprite == true) {
				// Fills uiSprite and uiRawImage, which the next prepare delegate requires before
				// it reports true.
				uiSprite = gameObject.AddComponentOnce<UnityEngine.UI.Image> ();
			}
			// 必須コンポーネントを追加
			if (this is IAssemblyRawImage == true) {
				uiRawImage = gameObject.AddComponentOnce<UnityEngine.UI.RawImage> ();
			}
		}


		// MonoBehaviour Function

		public override void OnDestroy ()
		{
			base.OnDestroy ();

			// リソース情報がない場合 は 画像描画系 の破棄処理を行う
			if (null == resourceInformation) {
                // Skipped entirely whenever resourceInformation is set.
                if (this is IAssemblySprite == true)
                {
                    // コンポーネントが存在していた場合
                    if (null != uiSprite)
                    {
                        // スプライトとコンポーネントを削除
                        Destroy(uiSprite.sprite);
                        // The reference is cleared before the component is destroyed.
                        uiSprite.sprite = null;
                        Destroy(uiSprite);
                    }

                    // コンポーネントが存在していた場合
                    if (null != ksSpriteSheet)
                    {
                        // コンポーネントを削除
                        Destroy(ksSpriteSheet);
                    }
                }

                if (this is IAssemblyRawImage == true)
                {
                    // コンポーネントが存在していた場合
                    if (null != uiRawImage)
                    {
                        // テクスチャー画像が存在する場合 かつ Movie ではない
                        if (null != uiRawImage.texture && false == (this is Movie))
                        {
                            // テクスチャー画像を削除
                            Destroy(uiRawImage.texture);
                        }
                        // テクスチャーとマテリアルを外してコンポーネントを削除
                        uiRawImage.texture = null;
                        // A material named "Default UI Material" is only detached, not destroyed;
                        // any other material is destroyed. A Movie's texture is detached without
                        // being destroyed.
                        if (null != uiRawImage.material &&
                            uiRawImage.material.name != "Default UI Material")
                        {
                            Destroy(uiRawImage.material);
                        }
                        uiRawImage.material = null;
                        Destroy(uiRawImage);
                    }

                    // コンポーネントが存在していた場合
                    if (null != ksRawImage)
                    {
                        // コンポーネントを削除
                        Destroy(ksRawImage);
                    }
                }
			}
		}
	}
}
