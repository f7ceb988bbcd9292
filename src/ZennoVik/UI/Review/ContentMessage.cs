/*
 * Message text of the review dialog. Its prepare step takes position, box size and font size from
 * the review Container's layout calculations. It wraps the localized message in a color tag whose
 * hex value comes from I18N, defaulting to 666666.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Review {
  public class ContentMessage : Text {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        this.position      = Container.instance.CalculatePositionContentMessage();

        this.text          = "<color=#{1}>{0}</color>".Sprintf(
          Container.instance.textMessage,
          I18N.GetString("ui_default_font_color", "666666")
        );
        this.fontSize      = Container.FONT_SIZE_MESSAGE;
        this.size          = Container.instance.CalculateSizeContentMessage();
        // The area matches the estimated message box, and horizontal wrapping keeps lines longer
        // than that estimate inside it.
        this.areaSize      = this.size;

        this.uiText.horizontalOverflow = UnityEngine.HorizontalWrapMode.Wrap;

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
    }
  }
}
