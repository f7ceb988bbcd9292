using ZennoVik.Settings;
using ZennoVik.Utilities;
using UnityEngine;

namespace ZennoVik.Libraries
{
  /// <summary>
  /// Coroutiner.
  /// </summary>
  public class Coroutiner : SingletonMonoBehaviour<Coroutiner>
  {
  }
}
