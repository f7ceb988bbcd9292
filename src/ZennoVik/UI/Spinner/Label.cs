/*
 * Spinner caption bound to the Container's labelText and labelFontSize. Null or empty text fades
 * it to alpha 0 and any other text fades it to 1 over 0.5 seconds, so setting labelText alone
 * shows or hides it.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Spinner {
  public class Label : ZennoVik.Assemblies.Core.Text {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        Container.instance.labelText.Subscribe((text) => this.text = text);
        Container.instance.labelFontSize.Subscribe((size) => this.fontSize = size);
        Container.instance.labelText.Select((text) => string.IsNullOrEmpty(text) ? 0f : 1f).Subscribe((alpha) => this.AlphaTo(alpha, 0.5f));

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
    }
  }
}
