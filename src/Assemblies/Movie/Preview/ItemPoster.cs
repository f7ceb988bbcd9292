/*
 * Raw-image poster for an Item, loaded during Prepare by attaching a RemoteImage component aimed
 * at the model's poster URL.
 */
namespace Assemblies.Movie.Preview {
  public class ItemPoster : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        ZennoVik.Behaviours.RemoteImage.AddComponentTo(this, this.GetItem().model.CreatePosterURL());
        return true;
      });

    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());
    }
  }
}
