/*
 * The title screen's play button. Show fades it in, turns on input and starts the "PumpPlayButton"
 * pulse: wait 2 s, then scale to 1.15 and back to 1, twice, at 0.3 s per step. A press stops the
 * pulse, plays a sound and snaps the button to 0.8 before an elastic return to 1 over 0.5 s. It
 * then calls Container.instance.Initialize to start the title screen's startup checks. The press
 * handler is only registered in Perform.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Main.Title
{
  public class ButtonPlay : Image, IAssemblySprite
  {
    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    public ButtonPlay() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
    }

    public void Show()
    {
      this.sequence
        .InitOrLoad("ShowPlayButton")
        .FadeInWithWait(this)
        .Add(delegate
        {
          // Input is turned on only here, after the fade-in has finished, so presses during the
          // fade are not handled.
          this.ActivateEventReceivable();
          // The pulse is named so that OnPointerDown can load it by name and stop it.
          this.Pump();
        })
        .Run();
    }

    private void Pump()
    { 
      this.sequence
      .InitOrLoad("PumpPlayButton", true)
      .Wait(2.0f)
      .ScaleToWithWait(this, Vector3.one * 1.15f, 0.3f)
      .ScaleToWithWait(this, Vector3.one, 0.3f)
      .ScaleToWithWait(this, Vector3.one * 1.15f, 0.3f)
      .ScaleToWithWait(this, Vector3.one, 0.3f)
      .Run();
    }

    private void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
      // Input is turned off first, so a second press during the bounce cannot run this sequence
      // again and call Initialize a second time.
      this.DeactivateEventReceivable();
      // Stopping the pulse keeps its scale steps from clashing with the press bounce, which
      // animates the same scale.
      this.sequence
        .Load("PumpPlayButton").StopImmediately();
      this.sequence
        .InitOrLoad("PointerDownPlayButton")
        .PlaySE("Common/SE_Select_01")
        .Add(delegate { scale = new Vector3(0.8f, 0.8f, 1.0f); })
        .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, Tweens.EaseType.easeOutElastic)
        .Add(delegate { Container.instance.Initialize(); })
        .Run();
    }
  }
}
