/*
 * Information panel inside an Item that rises to y 0 while the entry is centered and drops to y
 * -200 otherwise, drawn at 0.8 alpha with a name label and switched to a watched color once the
 * movie has been played.
 */
using UniRx;

namespace Assemblies.Movie.Preview {
  public class ItemInformation : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        // Panels for already-watched movies start in the watched color.
        if (DAO.Prefs.GameDataMovie.WatchedMovie(this.GetComponentInParent<Item>().model.ID)) {
          this.ChangeWatchedColor();
        }

        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());

      this.Instantiate<ItemInformationName>();

      // These observables replay the current centered state, so the panel tweens to match as soon
      // as it subscribes.
      this.GetItem().OnOuterToCenter()
                    .Subscribe((_) => {
                      this.MoveToY(0, 0.5f,
                                   ZennoVik.Tweens.EaseType.easeOutSine,
                                   ZennoVik.Tweens.LoopType.none);
                    });

      this.GetItem().OnCenterToOuter()
                    .Subscribe((_) => {
                      this.MoveToY(-200, 0.5f,
                                   ZennoVik.Tweens.EaseType.easeOutSine,
                                   ZennoVik.Tweens.LoopType.none);
                    });

      this.alpha = 0.8f;
    }

    public void ChangeWatchedColor() {
      // A fixed RGB color, also applied by Item on first full-screen viewing.
      this.color = ZennoVik.Utilities.ColorParser.RGB("ffb1d1");
    }
  }
}
