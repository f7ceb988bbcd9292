/*
 * Loading overlay whose appearance is driven by public reactive properties. Perform instantiates
 * Background, Spinner and Label, each of which subscribes to these values in its prepare step and
 * updates whenever a caller changes them. Visibility goes through _shouldShow, which Perform
 * subscribes to after creating the children. Its initial false value therefore triggers a fade-out
 * at subscription.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Spinner {
  public class Container : ZennoVik.Assemblies.Core.Container {
    public static readonly int DEFAULT_LABEL_FONT_SIZE = 90;
    public static readonly Color DEFAULT_BACKGROUND_COLOR = Color.black;
    public static readonly float DEFAULT_BACKGROUND_ALPHA = 0.75f;

    private static Container _instance = null;

    public ReactiveProperty<string> labelText = new ReactiveProperty<string>(string.Empty);
    public ReactiveProperty<int> labelFontSize = new ReactiveProperty<int>(Container.DEFAULT_LABEL_FONT_SIZE);
    public ReactiveProperty<Color> backgroundColor = new ReactiveProperty<Color>(Container.DEFAULT_BACKGROUND_COLOR);
    public ReactiveProperty<float> backgroundAlpha = new ReactiveProperty<float>(Container.DEFAULT_BACKGROUND_ALPHA);

    private ReactiveProperty<bool> _shouldShow = new ReactiveProperty<bool>(false);

    public static Container instance {
      get { return _instance; }
    }

    public override void Awake() {
      _instance = this;
    }

    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());
      this.Instantiate<Background>();
      this.Instantiate<Spinner>();
      this.Instantiate<Label>();

      this._shouldShow.Subscribe((show) => {
        if(show) {
          this.FadeIn(0.25f);
        } else {
          this.FadeOut(0.25f);
        }
      });
    }

    /// <summary>
    /// If called before Perform subscribes, the stored true is read at subscription, so the
    /// 0.25-second fade-in happens then.
    /// </summary>
    public void Show() {
      this._shouldShow.Value = true;
    }
  }
}
