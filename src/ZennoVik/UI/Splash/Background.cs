/*
 * Splash screen background image. Its prepare delegate does nothing but return true, so it behaves
 * as the base image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Splash {
  public class Background : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
    }
  }
}
