/*
 * The tower screen's banner link. Perform starts a loop that scales it to 2.2 and back to 2.0 at
 * 0.3 s per step, with 1 s waits. Open turns off input and shows the spinner. The first Open
 * creates an AppLinkBackground; later opens show the same one again. A 0.5 s "Delay" sequence then
 * turns input back on.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.UI.CommonLinks;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
  public class AppLink : ZennoVik.UI.CommonLinks.AppLink
  {
    private AppLinkBackground appLinkDetail;

    public AppLink() : base() { }

    public override void Prepare()
    {
      type = AppLink.Type.HelloKittyLaboTowerAdShowButton;
      mode = AppLink.Mode.Banner;
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      {
        return true;
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      // 触って欲しいので拡大縮小して、アイコンの描きこみも拡大してしまう
      this.sequence
      .InitOrLoad("Pump", true)
      .Wait(1.0f)
      .ScaleToWithWait(this, Vector3.one * 2.2f, 0.3f, Tweens.EaseType.linear)
      .ScaleToWithWait(this, Vector3.one * 2.0f, 0.3f, Tweens.EaseType.linear)
      .Wait(1.0f)
      .Run();
    }

    override public void Open()
    {
      // Delay解除
      if(this.sequence.Exists("Delay"))
      {
        this.sequence.Load("Delay").StopImmediately();
        this.sequence.Remove("Delay");
      }
      this.eventReceivable = false;
      Container.instance.spinner.Show();
      // The overlay is created only once. Hide on it only moves and shrinks it, so later opens
      // call Show on the same object.
      if(appLinkDetail == null)
      {
        appLinkDetail = Container.instance.Instantiate<AppLinkBackground>();
      }
      else
      {
        appLinkDetail.Show();
      }
      // 連続で反応したくないので、0.5秒間動作しないようにする
      this.sequence
        .InitOrLoad("Delay")
        .PlaySE("Common/SE_Select_01")
        .Wait(0.5f)
        .Add(delegate { this.eventReceivable = true; })
        .Run();
    }
  }
}
