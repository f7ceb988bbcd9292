/*
 * Drifting cloud sprite for the menu background. The creator must set generateType before
 * Prepare's step runs, and also index for BeforeRender. That step then places the cloud, picks a
 * random scale and speed, and reports ready. Perform starts a scale pulse and a slow leftward move
 * that destroys the cloud when it ends. ShufflePositionList reorders the shared start positions
 * used by BeforeRender clouds.
 */
using UnityEngine;
using System.Collections;
using System;
using ZennoVik.Tweens;
using System.Linq;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;


namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 雲を表すクラスです。
	/// </summary>

	public class Cloud : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public enum GenerateType
		{
			None,
			BeforeRender,
			AfterRender
		}


		private const float MOVE_DURATION = 50.0f;

		/// <summary>
		/// Shared by all clouds; index selects the same slot in this list and in the Y list.
		/// </summary>
		private static System.Collections.Generic.List<float> _initialPositionXList = new System.Collections.Generic.List<float> {
				-700.0f,
				-300.0f,
				250.0f,
				800.0f
			};
		private static System.Collections.Generic.List<float> _initialPositionYList = new System.Collections.Generic.List<float> {
				100.0f,
				250.0f,
				450.0f,
				650.0f
			};
		private GenerateType _generateType = GenerateType.None;
		private int _index = -1;
		private float _speed = 1.0f;
		private float _originalScaleRatio = 1.0f;


		/// <summary>
		/// 雲のインデックスを表します。
		/// </summary>
		/// <value>The index.</value>
		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				if (_index != value)
				{
					_index = value;
				}
			}
		}


		/// <summary>
		/// 雲の生成タイプを表します。
		/// </summary>
		public GenerateType generateType
		{
			get
			{
				return _generateType;
			}
			set
			{
				if (_generateType != value)
				{
					_generateType = value;
				}
			}
		}


		public Cloud() : base()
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

				if (generateType == GenerateType.None)
				{
					// The cloud stays not ready until a generate type is chosen.
					return false;
				}

				switch (generateType)
				{
					case GenerateType.BeforeRender:
						// index must be 0 to 3 here, or the List indexer throws.
						position = new Vector2(_initialPositionXList[index], _initialPositionYList[index]);
						break;
					case GenerateType.AfterRender:
						// Starts at x 1500 with a random height between 100 and 650.
						position = new Vector2(1500.0f, UnityEngine.Random.Range(100.0f, 650.0f));
						break;
				}

				_originalScaleRatio = UnityEngine.Random.Range(0.5f, 1.5f);
				scale = UnityEngine.Vector3.one * _originalScaleRatio;

				// Speed multiplies the duration, so a larger value moves slower: 0.75 gives 37.5 s
				// and 1.25 gives 62.5 s.
				_speed = UnityEngine.Random.Range(0.75f, 1.25f);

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

			Pump();
			Move();
		}


		private void Pump()
		{
			// Grows to 1.2 times the random base scale over 2 s, then returns to it; a base of 0.8
			// pulses between 0.96 and 0.8.
			sequence.Init("Pump", true).
				ScaleToWithWait(this, _originalScaleRatio * 1.2f, _originalScaleRatio * 1.2f, _originalScaleRatio * 1.2f, 2.0f, EaseType.easeInOutSine).
				ScaleToWithWait(this, _originalScaleRatio * 1.0f, _originalScaleRatio * 1.0f, _originalScaleRatio * 1.0f, 2.0f, EaseType.easeInOutSine).
				Run();
		}

		private void Move() {
			sequence.InitOrLoad("Move").
				Add(() =>{
				// The wait below matches this duration, so the cloud is destroyed as the 3000-unit
				// move ends.
				MoveByX(-3000.0f, MOVE_DURATION * _speed, EaseType.linear);
			}).
				Wait(MOVE_DURATION * _speed).
				Add(() => {
				GameObject.Destroy(gameObject);
			}).
				Run();
		}


		/// <summary>
		/// 	Cloud Spriteのポジションリストをシャッフルします。
		/// </summary>

		public static void ShufflePositionList()
		{
			// Each list is reordered separately, so after a call an index can pair different X and
			// Y values.
			_initialPositionXList.Shuffle();
			_initialPositionYList.Shuffle();
		}
	} // class Cloud
} // namespace ZennoVik.UI.Menu
