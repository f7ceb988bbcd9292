using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
  /// <summary>
  /// A chimney animation that is kept out of sight until it is shown.
  /// </summary>
  public class AnimeChimney : Anime
  {
    private Vector3 originalPosition;

    public AnimeChimney() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(delegate
      { 
        return true; 
      });
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      // If Show ran before Perform, originalPosition would still be the zero vector.
      originalPosition = position;
      position = new Vector3(5000.0f, 0.0f, 0.0f);
    }

    public void Show()
    {
      this.sequence.InitOrLoad("Delay").Wait(0.5f).Add(delegate
      {
        position = originalPosition;
      }).Run();
    }

    public void Hide()
    {
      Destroy(gameObject);
    }
  }
}
