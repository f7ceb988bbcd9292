/*
 * Plays a full-screen movie in a coroutine and reports its start and finish through two UniRx
 * subjects. In the editor it only logs the URL and waits one second. On devices it calls
 * Handheld.PlayFullScreenMovie and waits two end-of-frame steps before signalling finish.
 */
using System;
using System.Collections;

using UnityEngine;

using UnityEngine.SceneManagement;

using UniRx;

namespace ZennoVik.Libraries
{
	public class MoviePlayer : SingletonMonoBehaviour<MoviePlayer>
	{
		private Subject<Unit> _onMoviePlayStartObserver = new Subject<Unit>();
		private Subject<Unit> _onMoviePlayFinishObserver = new Subject<Unit>();
		
		public IObservable<Unit> OnMoviePlayStartAsObservable() {
			// Take(1) gives each subscription only the next event before it completes, so a caller
			// must subscribe again for every play; the finish observable works the same way.
			return _onMoviePlayStartObserver.Take(1);
		}
		
		public IObservable<Unit> OnMoviePlayFinishAsObservable() {
			return _onMoviePlayFinishObserver.Take(1);
		}

		public void PlayFullScreenMovie(string url, Color backgroundColor = default(Color),
			FullScreenMovieControlMode controllMode = FullScreenMovieControlMode.Full,
			FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit)
		{
				StartCoroutine(this.PlayFullScreenMovieCoroutine(url, backgroundColor, controllMode, scalingMode));
		}
		
		private IEnumerator PlayFullScreenMovieCoroutine(string url, Color backgroundColor,
			FullScreenMovieControlMode controllMode, FullScreenMovieScalingMode scalingMode)
		{
			_onMoviePlayStartObserver.OnNext(Unit.Default);
			
			if (Application.isEditor) {
					Debug.Log("Play FullScreenMovie: {0}", url);
					yield return new WaitForSeconds(1.0f);
			} else {
					Handheld.PlayFullScreenMovie(url, backgroundColor, controllMode, scalingMode);

					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
			}
			
			_onMoviePlayFinishObserver.OnNext(Unit.Default);
		}
	}
}
