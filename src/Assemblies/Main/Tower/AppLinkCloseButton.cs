/*
 * The close button inside the overlay's app link. Its prepare delegate returns false while parent
 * is null. A press plays a sound, bounces the scale from 0.8 to 1 over 0.5 s, then calls
 * parent.Hide. That moves the overlay off-screen, so AppLink.Open can show it again later. Input
 * is not turned off, so the button keeps handling presses.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
  public class AppLinkCloseButton : Image, IAssemblySprite
  {
    public AppLinkBackground parent;

    public AppLinkCloseButton() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      {
        if(parent == null) { return false; }
        return true;
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, delegate (UnityEngine.EventSystems.PointerEventData eventData)
      {
        this.sequence
        .InitOrLoad("PointerDownButton")
        .PlaySE("Common/SE_Select_01")
        .Add(delegate { scale = new Vector3(0.8f, 0.8f, 1.0f); })
        .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, Tweens.EaseType.easeOutElastic)
        .Add(delegate { parent.Hide(); })
        .Run();
      });
    }
  }
}
