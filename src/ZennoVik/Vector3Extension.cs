/*
 * Compares two Vector3 values component by component after casting each to int, which truncates
 * toward zero, so 1.9 matches 1.2 and -0.5 matches 0.5.
 */
using UnityEngine;

namespace ZennoVik
{
  public static class Vector3Extension
  {
    /// <summary>
    /// Vector3が小数点切り捨てで等しい場合にtrueを返す
    /// </summary>
    /// <param name="self">Self.</param>
    /// <param name="value">Value.</param>
    public static bool IsEqualsAsInterger(this Vector3 self, Vector3 value)
    {
      return (int)self.x == (int)value.x
          && (int)self.y == (int)value.y
          && (int)self.z == (int)value.z;
    }
  }
}
