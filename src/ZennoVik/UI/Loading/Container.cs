namespace ZennoVik.UI.Loading
{

	/// <summary>
	/// ローディングContainerを表すクラスです。
	/// </summary>
	public class Container : ZennoVik.Assemblies.Core.Container
	{

		// 自身を表すクラスの静的フィールド

		private static Container _instance;


		/// <summary>
		/// 自身を表すインスタンスを返します。
		/// </summary>

		public static Container instance
		{
			// Null until Awake has run on a Container, so callers must not use it any earlier.
			get
			{
				return _instance;
			}
		}


		public Container() : base()
		{
		}

		/// <summary>
		/// These durations are static, so one SetTransitionDuration call affects every loading
		/// container.
		/// </summary>
		private static float _transitionDurationIn = 0.5f;

		private static float _transitionDurationOut = 0.5f;


		/// <summary>
		/// フェードイン・フェードアウトの時間を指定します。
		/// </summary>
		/// <param name="transitionDurationIn">Transition duration in.</param>
		/// <param name="transitionDurationOut">Transition duration out.</param>

		public static void SetTransitionDuration(float transitionDurationIn, float transitionDurationOut)
		{
			// Values are stored exactly as given, with no check on range or sign.
			_transitionDurationIn = transitionDurationIn;
			_transitionDurationOut = transitionDurationOut;
		}


		/// <summary>
		/// フェードインの時間を返します。
		/// </summary>
		/// <returns>The transition duration in.</returns>

		public static float GetTransitionDurationIn()
		{
			return _transitionDurationIn;
		}


		/// <summary>
		/// フェードアウトの時間を返します。
		/// </summary>
		/// <returns>The transition duration out.</returns>

		public static float GetTransitionDurationOut()
		{
			return _transitionDurationOut;
		}


		/// <summary>
		/// Awake処理
		/// 起動時に一度だけ実行されるイベントメソッド
		/// 他のComponentでAwakeが実行される前に実行されることが保証されている。
		/// </summary>

		public override void Awake()
		{
			// The last Container to run Awake becomes the shared instance.
			_instance = this;
		}

		/// <summary>
		/// 準備処理
		/// 初期化完了時に実行されるメソッド
		/// </summary>

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				// A sorting order of 1000 on layer P3 is meant to put the overlay above other UI
				// on that layer.
				sortingLayerName = "P3";
				sortingOrder = 1000;

				// The overlay starts fully transparent and only becomes visible through Show.
				alpha = 0.0f;

				return true;
			});
		}


		/// <summary>
		/// 実行処理
		/// 準備完了時に実行されるメソッド
		/// </summary>
		/// <returns>The perform.</returns>

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}


		/// <summary>
		/// ローディング画面を表示します。
		/// </summary>

		public virtual void Show()
		{
			// Show waits 0.25 s before fading, so the overlay needs 0.5 s in total to become fully
			// opaque.
			sequence.InitOrLoad("ShowLoadingContainer").
			Wait(0.25f).
			FadeInWithWait(this, 0.25f, ZennoVik.Tweens.EaseType.easeInOutSine).
			Run();
		}


		/// <summary>
		/// ローディング画面を非表示にします。
		/// </summary>

		public virtual void Hide()
		{
			// Hide has no delay and fades out over 0.25 s.
			sequence.InitOrLoad("HideLoadingContainer").
				FadeOutWithWait(this, 0.25f, ZennoVik.Tweens.EaseType.easeInOutSine).
				Run();
		}
	} // class Container
} // namespace ZennoVik.UI.Loading
