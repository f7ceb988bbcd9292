/*
 * Spinner image that turns by -360 on z in a linear loop once performed. When a label is present
 * it sits 100 higher: the prepare step offsets the starting position immediately, then a labelText
 * subscription tweens y to 100 or 0 over 0.5 seconds as text appears or disappears.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Spinner {
  public class Spinner : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        if(!string.IsNullOrEmpty(Container.instance.labelText.Value)) {
          this.position = new Vector2(
            this.position.x,
            this.position.y + 100
          );
        }

        Container.instance.labelText.Select((text) => string.IsNullOrEmpty(text) ? 0 : 1).Subscribe((offset) => this.MoveToY(offset * 100f, 0.5f, EaseType.easeOutSine));

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());

      this.RotateByZ(-360, 1, EaseType.linear, LoopType.loop);
    }
  }
}
