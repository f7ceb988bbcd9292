/*
 * Menu character sprite that changes costume when tapped. Perform attaches a SpriteAnimation using
 * the default costume's name prefix and remembers that prefix. It also creates the two effect
 * images that ChangeCostume animates. A tap plays a sound and runs an effect sequence that blocks
 * further taps. Midway, the sequence swaps in a different random costume, and at the end it
 * restores the effects' hidden state. Flip sets the horizontal scale from a move direction.
 */
using UnityEngine;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// キャラクターを表すクラスです。
	/// </summary>

	public class Character : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		/// <summary>
		/// Filling {0} gives the animation's name prefix; for example, "lunchbox" becomes
		/// character_costume_lunchbox_.
		/// </summary>
		private const string SPRITE_NAME_FORMAT = "character_costume_{0}_";

		private static System.Collections.Generic.List<string> _costumeList = new System.Collections.Generic.List<string>
			{
				"default",
				"flower",
				"hamburger",
				"icecream",
				"lunchbox"
			};

		private ZennoVik.Behaviours.SpriteAnimation _spriteAnimation;
		/// <summary>
		/// Kept so ChangeCostume can avoid picking the costume already shown.
		/// </summary>
		private string _currentImageNamePrefix = string.Empty;

		private CharacterEffect01 effect01;
		private CharacterEffect02 effect02;

		public Character() : base()
		{
		}


		/// <summary>
		/// 準備処理
		/// 初期化完了時に実行されるメソッド
		/// </summary>

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				return true;
			});
		}


		/// <summary>
		/// 実行処理
		/// 準備完了時に実行されるメソッド
		/// </summary>

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			_spriteAnimation = SpriteAnimation.AddComponentTo(this, SPRITE_NAME_FORMAT.Sprintf("default"), 2, true, true);
			_currentImageNamePrefix = SPRITE_NAME_FORMAT.Sprintf("default");
			AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, DidFingerDown);

			effect01 = Instantiate<CharacterEffect01>();
			effect02 = Instantiate<CharacterEffect02>();
		}


		/// <summary>
		/// キャラクターをタッチした時の処理です。
		/// </summary>
		/// <param name="e">E.</param>

		public void DidFingerDown(UnityEngine.EventSystems.PointerEventData e)
		{
			ResourceLoader.instance.PlaySE("ZennoVikMenu/SE_character", true);
			ChangeCostume();
		}


		/// <summary>
		/// 衣装を変更する
		/// </summary>

		public void ChangeCostume()
		{
			sequence.Init("Effect").
				Add(() => {

				effect01.alpha = 1.0f;
				effect01.scale = UnityEngine.Vector3.one * 0.1f;
				// Taps are ignored until the final step sets this back to true, so a new tap
				// cannot restart the sequence midway.
				eventReceivable = false;
			}).
				ScaleTo(effect01, 1.2f, 1.2f, 1.2f, 0.25f, EaseType.easeOutBack).
				Wait(0.125f).
				Add(() => {

				string currentImageNamePrefix = SPRITE_NAME_FORMAT.Sprintf(_costumeList.GetRandom());
				// Redraws until the costume differs from the current one; the list needs at least
				// two distinct entries or this loop never ends.
				while (_currentImageNamePrefix == currentImageNamePrefix)
				{
					currentImageNamePrefix = SPRITE_NAME_FORMAT.Sprintf(_costumeList.GetRandom());
				}
				_currentImageNamePrefix = currentImageNamePrefix;
				_spriteAnimation.SetImageNamePrefix(_currentImageNamePrefix);
			}).
				Wait(0.125f).
				FadeIn(effect02, 0.25f, EaseType.linear).
				FadeOut(effect01, 0.25f, EaseType.linear).
				Wait(0.5f).
				FadeOutWithWait(effect02, 0.25f, EaseType.linear).
				Add(() => {

				eventReceivable = true;
				// Resets effect01 to its starting size and to invisible, so the next tap begins
				// from the same values.
				effect01.scale = UnityEngine.Vector3.one * 0.1f;
				effect01.alpha = 0.0f;
			}).
				Run();
		}


		/// <summary>
		/// キャラクターを反転する
		/// </summary>
		/// <param name="moveDirection">Move direction.</param>

		public void Flip(Container.MoveDirection moveDirection)
		{
			// The direction's numeric value is used directly as the x scale factor.
			scale = new Vector3((float)moveDirection, 1.0f, 1.0f);
		}
	} // class Character
} // namespace ZennoVik.UI.Menu
