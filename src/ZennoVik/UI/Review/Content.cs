/*
 * Dialog panel that takes both its size and image size from the review Container's total content
 * size, then builds its children: the title, the message and three Button instances tagged Write,
 * Lator and Never. The title and message position themselves through Container.instance, so the
 * Container's Awake must have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Settings;

namespace ZennoVik.UI.Review {
  public class Content : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        this.size = Container.instance.CalculateSizeContent();
        this.imageSize = Container.instance.CalculateSizeContent();

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());

      this.Instantiate<ContentTitle>();
      this.Instantiate<ContentMessage>();
      Button buttonWrite = this.Instantiate<Button>();
      buttonWrite.buttonType = Button.ButtonType.Write;
      Button buttonLator = this.Instantiate<Button>();
      buttonLator.buttonType = Button.ButtonType.Lator;
      Button buttonNever = this.Instantiate<Button>();
      buttonNever.buttonType = Button.ButtonType.Never;
    }
  }
}
