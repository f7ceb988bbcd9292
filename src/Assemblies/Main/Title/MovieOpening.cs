/*
 * The layer for the opening movie, sized to the screen in its prepare step. Perform creates the
 * background, the movie and, when the run count is non-zero, a skip button. Show shows each of
 * them. Hide starts their 0.25 s fade-outs, waits 0.25 s and then asks the title container to show
 * the title screen. The movie and skip button find this object with GetComponentInParent.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using Models.Common;
using DAO.Prefs;

namespace Assemblies.Main.Title
{
  public class MovieOpening : ZennoVik.Assemblies.Core.Rect
  {
    private MovieOpeningBackground background;
    private MovieOpeningButtonSkip buttonSkip;

    private MovieOpeningMovie _movie;
    public MovieOpeningMovie movie 
    { 
      get { return _movie; }
      set
      {
        if(_movie != value)
        {
          _movie = value;
        }
      }
    }

    public MovieOpening() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      {
        size = Root.instance.screenDimension;
        return true;
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      background = this.Instantiate<MovieOpeningBackground>();
      movie = this.Instantiate<MovieOpeningMovie>();
      // On a first launch the run count is 0, so buttonSkip stays null. Show and Hide check for
      // that.
      if(GameDataMain.GetAppRunTimes() != 0)
      {
        buttonSkip = this.Instantiate<MovieOpeningButtonSkip>();
      }
    }

    public void Show()
    {
      background.Show();
      movie.Show();
      if(buttonSkip != null) { buttonSkip.Show(); }
    }

    public void Hide()
    {
      this.sequence
        .InitOrLoad("HideOpeningMovie")
        .Add(delegate
        {
          background.Hide();
          movie.Hide();
          if(buttonSkip != null) { buttonSkip.Hide(); }
        })
        .Wait(0.25f)
        .Add(delegate { Container.instance.ShowTitleScreen(); })
        .Run();
    }
  }
}
