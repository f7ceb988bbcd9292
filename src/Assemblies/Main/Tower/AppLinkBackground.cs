/*
 * A full-screen overlay that hosts a second app link. Perform first starts "waitingLoad" and only
 * then creates the link. The sequence waits until the link exists and has finished loading, then
 * hides the spinner. If loading failed, the link and overlay are moved to 5000 with zero scale;
 * otherwise a close button is created in the link's contents. Show and Hide switch between that
 * off-screen state and the origin at normal scale, so the overlay is reused rather than destroyed.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.UI.CommonLinks;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Main.Tower
{
  public class AppLinkBackground : Image, IAssemblySprite
  {
    private ZennoVik.UI.CommonLinks.AppLink appLink;
    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    public AppLinkBackground() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      this.sequence
      .InitOrLoad("waitingLoad")
      .WaitForResult(delegate { return appLink != null && appLink.loadState != AppLink.LoadState.Loadind; })
      .Add(delegate
      {
        Container.instance.spinner.Hide();
        // 読み込みに失敗したらアプリリンクを表示しない
        if(appLink.loadState == AppLink.LoadState.Failure)
        {
          // No close button is created on failure, and the spinner is already hidden, so the
          // overlay is simply moved out of the way.
          appLink.position = Vector2.one * 5000.0f;
          appLink.scale = Vector3.zero;
          position = Vector2.one * 5000.0f;
          scale = Vector3.zero;
        }
        else
        {
          AppLinkCloseButton closeButton = appLink.contents.Instantiate<AppLinkCloseButton>();
          // The close button's prepare step returns false until this parent is set.
          closeButton.parent = this;
        }
      })
      .Run();
      appLink = ZennoVik.Utilities.UI.AppLink(Container.instance, AppLink.Type.HelloKittyLaboTowerAd, AppLink.Mode.Banner, ZennoVik.Assemblies.Core.Rect.Anchor.MiddleCenter, Vector2.zero, new Vector2(1400.0f, 1000.0f), 140, 140);
      appLink.sortingLayerName = "P10";
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerClick, delegate {});
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, delegate {});
      this.AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerUp, delegate {});
    }

    public void Show()
    {
      appLink.position = Vector2.zero;
      appLink.scale = Vector3.one;
      position = Vector2.zero;
      scale = Vector3.one;
    }

    public void Hide()
    {
      // Stopping the load wait here keeps a pending load from later hiding the spinner or adding a
      // close button after the overlay was closed.
      if(this.sequence.Exists("waitingLoad"))
      {
        this.sequence.Load("waitingLoad").StopImmediately();
        this.sequence.Remove("waitingLoad");
      }
      Container.instance.spinner.Hide();
      appLink.position = Vector2.one * 5000.0f;
      appLink.scale = Vector3.zero;
      position = Vector2.one * 5000.0f;
      scale = Vector3.zero;
    }
  }
}
