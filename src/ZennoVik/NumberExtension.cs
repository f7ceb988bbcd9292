/*
 * Splits a positive int into groups of digit decimal digits joined by delimiter, so 12345 gives
 * "1.23.45", 1005 gives "10.5", and zero or negatives give an empty string.
 */
using System;

namespace ZennoVik
{
  public static class NumberExtension
  {
    public static string ToOctetString(this int number, string delimiter = ".", int digit = 2)
    {
      var value = string.Empty;
      while (0 < number)
      {
        value = string.Format("{0}{1}{2}", number % Math.Pow(10, digit), !string.IsNullOrEmpty(value) ? delimiter : string.Empty, value);
        number = (int)(number / Math.Pow(10, digit));
      }

      return value;
    }
  }
}
