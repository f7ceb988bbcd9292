/*
 * Text element whose content is set during Prepare from the title of the model from GetItem().
 */
namespace Assemblies.Movie.Preview {
  public class ItemInformationName : ZennoVik.Assemblies.Core.Text {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        this.text = this.GetItem().model.title;
        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());
    }
  }
}
