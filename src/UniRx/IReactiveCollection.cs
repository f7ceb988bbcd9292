/*
 * Combines a mutable list with the read-only reactive collection and adds moving an element
 * between indexes.
 */
using System.Collections.Generic;

namespace UniRx
{
    public interface IReactiveCollection<T> : IList<T>, IReadOnlyReactiveCollection<T>
    {
        new int Count { get; }

        new T this[int index] { get; set; }

        void Move(int oldIndex, int newIndex);
    }
}
