/*
 * Title text of the review dialog. Its prepare step places it at the Container's title position,
 * applies FONT_SIZE_TITLE and wraps the localized title in the same I18N color tag the message
 * uses. No size is set here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Review {
  public class ContentTitle : Text {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        this.position = Container.instance.CalculatePositionContentTitle();

        this.text     = "<color=#{1}>{0}</color>".Sprintf(
          Container.instance.textTitle,
          I18N.GetString("ui_default_font_color", "666666")
        );
        this.fontSize = Container.FONT_SIZE_TITLE;

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
    }
  }
}
