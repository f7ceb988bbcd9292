/*
 * Sprite mark over an Item that shows new or watched state by choosing a sprite name from its
 * type.
 */
namespace Assemblies.Movie.Preview {
  public class ItemMark : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite {
    public enum Type {
      Nothing,
      Newly,
      Watched
    }

    Type _type = ItemMark.Type.Nothing;

    public Type type {
      get {
        return this._type;
      }
      set {
        if (this._type != value) {
          this._type = value;
        }
      }
    }

    public override void Prepare() {
      base.Prepare();

      this.onPrepareDelegateList.Add(() => {
        // The step fails while type is still Nothing; Item assigns the type right after
        // instantiation.
        if (Type.Nothing == this.type) {
          return false;
        }

        switch (this.type) {
        case ItemMark.Type.Newly:
          this.imageName = "mark_new_preview";
          break;

        case ItemMark.Type.Watched:
          this.imageName = "mark_watched_preview";
          break;
        }

        return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());
    }
  }
}
