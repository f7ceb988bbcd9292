/*
 * A title screen skip button image that only adds a prepare delegate returning true; it registers
 * no input handler and defines no Show or Hide.
 */
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using ZennoVik.UI.CommonLinks;

namespace Assemblies.Main.Title
{
  public class ButtonSkip : Image, IAssemblySprite
  {
    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    public ButtonSkip() : base() { }

    public override void Prepare()
    {
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
    }
  }
}
