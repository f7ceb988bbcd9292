/*
 * The opening movie's skip button. Its prepare step moves it by half its size. A press turns off
 * input, plays a sound and bounces the scale from 0.8 to 1 over 0.5 s. It then calls the parent
 * movie's OnMovieFinish, which ends playback and hides the layer.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Main.Title
{
  public class MovieOpeningButtonSkip : Image, IAssemblySprite
  {
    public MovieOpeningButtonSkip() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      {
        // With a size of 200x100 at (0,0), the button moves to (-100,50): left by half its width
        // and up by half its height.
        position = new Vector3(position.x - size.x / 2.0f, position.y + size.y / 2.0f, position.z);
        return true;
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
    }

    private void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
      // Input stays off after the first press because the object is destroyed later by Hide.
      this.DeactivateEventReceivable();
      this.sequence
        .InitOrLoad("PointerDownSkipButton")
        .PlaySE("Common/SE_Select_01")
        .Add(delegate { scale = new Vector3(0.8f, 0.8f, 1.0f); })
        .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, Tweens.EaseType.easeOutElastic)
        .Add(delegate { gameObject.GetComponentInParent<MovieOpening>().movie.OnMovieFinish(); })
        .Run();
    }

    public void Show()
    {
      this.FadeIn();
    }

    public void Hide()
    {
      this.sequence
        .InitOrLoad("HideSkipButton")
        .FadeOutWithWait(this, 0.25f)
        .Add(delegate { Destroy(gameObject); })
      .Run();
    }
  }
}
