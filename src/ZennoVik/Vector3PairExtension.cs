/*
 * Classifies how a Pair<Vector3> changed from Previous to Current after truncating every component
 * to int, and tests whether a point lies in the box the pair spans. GetChangedCoordinateAxis names
 * an axis only when exactly one truncated component differs, adding its direction when withSign is
 * set; IsSingleAxisChanged uses the unsigned result.
 */
using System;
using UnityEngine;
using UniRx;

namespace ZennoVik
{
  public static class Vector3PairExtension
  {
    public static bool IsSingleAxisChanged(this Pair<Vector3> self)
    {
      return CoordinateAxis.Unknown != self.GetChangedCoordinateAxis();
    }

    public static CoordinateAxis GetChangedCoordinateAxis(this Pair<Vector3> self, bool withSign = false)
    {
      // From (1.2,5,0) to (3.9,5,0) only x changes, 1 to 3 after truncation, so the result is X,
      // or PositiveX with withSign.
      if ((int)self.Previous.x != (int)self.Current.x  
          && (int)self.Previous.y == (int)self.Current.y
          && (int)self.Previous.z == (int)self.Current.z)
      {
        if (!withSign)
          return CoordinateAxis.X;
        
        if ((int)self.Previous.x < (int)self.Current.x)
          return CoordinateAxis.PositiveX;

        if ((int)self.Previous.x > (int)self.Current.x)
          return CoordinateAxis.NegativeX;
      }

      if ((int)self.Previous.x == (int)self.Current.x
          && (int)self.Previous.y != (int)self.Current.y
          && (int)self.Previous.z == (int)self.Current.z)
      {
        if (!withSign)
          return CoordinateAxis.Y;

        if ((int)self.Previous.y < (int)self.Current.y)
          return CoordinateAxis.PositiveY;

        if ((int)self.Previous.y > (int)self.Current.y)
          return CoordinateAxis.NegativeY;
      }

      if ((int)self.Previous.x == (int)self.Current.x
          && (int)self.Previous.y == (int)self.Current.y
          && (int)self.Previous.z != (int)self.Current.z)
      {
        if (!withSign)
          return CoordinateAxis.Z;

        if ((int)self.Previous.z < (int)self.Current.z)
          return CoordinateAxis.PositiveZ;

        if ((int)self.Previous.z > (int)self.Current.z)
          return CoordinateAxis.NegativeZ;
      }

      // Reached when no truncated component changed or more than one did; (0.4,0,0) to (0.9,0,0)
      // truncates to equal values.
      return CoordinateAxis.Unknown;
    }

    public static bool IsContainsChangedRange(this Pair<Vector3> self, Vector3 value)
    {
      // Bounds are inclusive on each truncated axis, and Min and Max let Previous and Current come
      // in either order.
      return Math.Min((int)self.Previous.x, (int)self.Current.x) <= (int)value.x
          && Math.Max((int)self.Previous.x, (int)self.Current.x) >= (int)value.x
          && Math.Min((int)self.Previous.y, (int)self.Current.y) <= (int)value.y
          && Math.Max((int)self.Previous.y, (int)self.Current.y) >= (int)value.y
          && Math.Min((int)self.Previous.z, (int)self.Current.z) <= (int)value.z
          && Math.Max((int)self.Previous.z, (int)self.Current.z) >= (int)value.z;
    }
  }
}
