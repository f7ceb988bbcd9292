/*
 * Special reward movie sized to the full screen width at 16:9, playing a file chosen from the
 * saved stamp count. It starts whenever the container's rpShowRewardSpecialMovie turns true and
 * shows its colour and pattern backgrounds with it. On finish it clears that flag, hides both
 * backgrounds and fades out before destroying itself.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik;
using ZennoVik.Utilities;
using UnityEngine;
using UniRx;

namespace Assemblies.Common.Reward
{
	public class MovieRewardSpecial : ZennoVik.Assemblies.Core.Movie
	{
		private MovieRewardSpecialBackground _backgroundColor;
		public MovieRewardSpecialBackground backgroundColor
		{
			set { if (_backgroundColor != value) { _backgroundColor = value; } }
			get { return _backgroundColor; }
		}

		private MovieRewardSpecialKittyPattern _backgroundPattern;
		public MovieRewardSpecialKittyPattern backgroundPattern
		{
			set { if (_backgroundPattern != value) { _backgroundPattern = value; } }
			get { return _backgroundPattern; }
		}
			
		/* Override */
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(delegate
			{
				// Reports not ready until both backgrounds are assigned. For example, a 1920-wide
				// screen gives 1920x1080, and a stamp count of 250 gives 250/100+1 = 3, the name
				// reward_special_03.
				if (backgroundColor == null || backgroundPattern == null) { return false; }
				imageSize = new Vector2(Root.currentRoot.screenDimension.x, Root.currentRoot.screenDimension.x * 9f / 16f);
				size = imageSize;
				movieNameInPersistentData = "Reward/reward_special_{0:D2}".Sprintf(DAO.Prefs.GameDataReward.GetStampNum() / 100 + 1);
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			OnMovieFinishAsObservable().Subscribe(_ => OnMovieFinish());
			// A UniRx ReactiveProperty sends its current value on subscribe, so a flag that is
			// already true plays at once; false values are ignored.
			Container.instance.rpShowRewardSpecialMovie.Subscribe(show =>
			{
				if(!show) { return; }
				Show();
				Play();
			});
		}

		/* Private */
		private void Show()
		{
			backgroundColor.Show();
			backgroundPattern.Show();
			FadeIn(0.5f, EaseType.linear, LoopType.none);
		}

		private void OnMovieFinish()
		{
			// Clearing the flag first is safe because the subscriber above ignores false.
			Container.instance.rpShowRewardSpecialMovie.Value = false;
			sequence
				.InitOrLoad("FinishSpecialRewardMovie")
				.Add(delegate
					{
						backgroundPattern.Hide();
						backgroundColor.Hide(); 
					})
				.FadeOutWithWait(this, 0.5f, EaseType.linear, LoopType.none)
				.Add(delegate { Destroy(gameObject); })
				.Run();
		}
	}
}
