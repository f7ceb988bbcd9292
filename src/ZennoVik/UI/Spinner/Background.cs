/*
 * Backdrop of the spinner overlay. Its prepare step subscribes to the Container's backgroundColor
 * and backgroundAlpha, so it takes their current values at once and follows every later change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Spinner {
  public class Background : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        Container.instance.backgroundColor.Subscribe((color) => this.color = color);
        Container.instance.backgroundAlpha.Subscribe((alpha) => this.alpha = alpha);

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
    }
  }
}
