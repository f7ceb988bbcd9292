/*
 * Text element filled during Prepare with the duration string built by the model from GetItem().
 */
namespace Assemblies.Movie.Preview {
  public class ItemInformationDuration : ZennoVik.Assemblies.Core.Text {
    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        this.text = this.GetItem().model.CreateDurationText();
        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());
    }
  }
}
