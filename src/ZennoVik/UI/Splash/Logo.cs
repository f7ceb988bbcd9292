/*
 * Animated splash logo that adds nothing to the base Anime. Splash.Container polls its performed
 * flag and IsFinished to know when to continue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Splash {
  public class Logo : ZennoVik.Assemblies.Core.Anime {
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
