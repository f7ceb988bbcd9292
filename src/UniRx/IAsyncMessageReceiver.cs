/*
 * Declares subscribing a handler that maps a message to a Unit observable.
 */
using System;

namespace UniRx
{
    public interface IAsyncMessageReceiver
    {
        IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }
}
