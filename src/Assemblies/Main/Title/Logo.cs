/*
 * A title logo image whose Show fades it in over 0.5 s. Its prepare delegate returns true
 * unconditionally.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Title
{
  public class Logo : Image, IAssemblySprite
  {
    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    public Logo() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
    }

    public void Show()
    {
      this.FadeIn(0.5f);
    }
  }
}
