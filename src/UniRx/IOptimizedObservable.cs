/*
 * Adds a query that tells whether subscription must happen on the current thread.
 */
using System;

namespace UniRx
{
    public interface IOptimizedObservable<out T> : IObservable<T>
    {
        bool IsRequiredSubscribeOnCurrentThread();
    }
}
