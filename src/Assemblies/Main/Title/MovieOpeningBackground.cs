/*
 * A backdrop for the opening movie. Show fades it in. Hide fades it out over 0.25 s and then
 * destroys its GameObject, so it cannot be shown again after Hide.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Title
{
  public class MovieOpeningBackground : Image, IAssemblySprite
  {
    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    public MovieOpeningBackground() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
    }

    public void Show()
    {
      this.FadeIn();
    }

    public void Hide()
    {
      this.sequence
        .InitOrLoad("HideBackground")
        .FadeOutWithWait(this, 0.25f)
        .Add(delegate { Destroy(gameObject); })
      .Run();
    }
  }
}
