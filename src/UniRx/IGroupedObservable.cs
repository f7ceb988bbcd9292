/*
 * An observable of elements that also exposes the key of its group.
 */
using System;

namespace UniRx
{
    public interface IGroupedObservable<TKey, TElement> : IObservable<TElement>
    {
        TKey Key { get; }
    }
}
