/*
 * Preview movie inside a centered Item. It loads the model's preview URL at a size scaled from the
 * Item's size, stops while a full-screen movie plays and restarts afterwards. When it finishes, it
 * asks the parent ItemList to move Left, advancing the carousel.
 */
using UniRx;

namespace Assemblies.Movie.Preview {
  public class ItemMovie : ZennoVik.Assemblies.Core.Movie {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        this.movieURL = this.GetItem().model.CreatePreviewMovieURL();
        this.imageSize = this.GetItem().model.CalculateScaledMovieSize(this.GetItem().size);
        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());

      Root.instance.OnFullScreenMoviePlayStart()
          .Subscribe((_) => {
            this.Stop();
          })
          .AddTo(this);

      Root.instance.OnFullScreenMoviePlayFinish()
          .Subscribe((_) => {
            this.Play();
          })
          .AddTo(this);

      this.OnMovieFinishAsObservable()
          .Subscribe((_) => {
            // CanMove blocks this at the last loaded entry.
            this.GetComponentInParent<ItemList>().Move(Assemblies.MoveAxis.Left);
          });
    }
  }
}
