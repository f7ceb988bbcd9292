using System.Collections.Generic;

namespace ZennoVik
{
	/// <summary>
	/// List helpers: in-place shuffle, a random element and the element with the smallest key.
	/// Randomness comes from UnityEngine.Random.
	/// </summary>
	public static class CollectionExtension
	{
		/// <summary>Fisher-Yates shuffle in place.</summary>
		public static void Shuffle<T>(this IList<T> self)
		{
			for (int i = self.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = self[i];
				self[i] = self[j];
				self[j] = tmp;
			}
		}

		public static T GetRandom<T>(this IList<T> self)
		{
			return self[UnityEngine.Random.Range(0, self.Count)];
		}

		/// <summary>The first element whose key is smallest; default(T) when empty.</summary>
		public static T FindMin<T>(this IEnumerable<T> self, System.Func<T, float> selector)
		{
			T result = default(T);
			float min = float.PositiveInfinity;
			foreach (T item in self) {
				float key = selector(item);
				if (key < min) {
					min = key;
					result = item;
				}
			}
			return result;
		}
	}
}
