/*
 * The opening movie. Its prepare step sizes it to the screen width at a 16:9 ratio. Show plays it
 * and fades it in. OnMovieFinish runs when playback ends or the skip button is pressed; it stops
 * the movie and asks the parent MovieOpening to hide. Hide fades out over 0.25 s and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using ZennoVik;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Title
{
  public class MovieOpeningMovie : ZennoVik.Assemblies.Core.Movie
  {
    /// <summary>
    /// This is set on the first OnMovieFinish call, so later calls return early.
    /// </summary>
    private bool finished = false;

    public MovieOpeningMovie() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      {
        // A screen width of 1920 gives 1920x1080. The height depends only on the width.
        imageSize = new Vector2(Root.instance.screenDimension.x, Root.instance.screenDimension.x * 9.0f / 16.0f);
        size = imageSize;
        return true;
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      OnMovieFinishAsObservable().Subscribe(_ => { OnMovieFinish(); });
    }

    public void Show()
    {
      Models.Common.Analytics.Send("Show.OpeningMovie");
      Play();
      this.FadeIn(0.25f);
    }

    public void Hide()
    {
      this.sequence
      .InitOrLoad("HideMovie")
      .FadeOutWithWait(this, 0.25f)
          .Add(delegate { Destroy(gameObject); })
      .Run();
    }

    public void OnMovieFinish()
    {
      if(finished) { return; }
      finished = true;
      Models.Common.Analytics.Send("Hide.OpeningMovie");
      Stop();
      gameObject.GetComponentInParent<MovieOpening>().Hide();
    }
  }
}
