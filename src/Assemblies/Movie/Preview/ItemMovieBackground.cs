/*
 * Raw-image backdrop behind the preview movie; Item sets its alpha to 1 once the movie's first
 * frame is ready.
 */
namespace Assemblies.Movie.Preview {
  public class ItemMovieBackground : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());
    }
  }
}
