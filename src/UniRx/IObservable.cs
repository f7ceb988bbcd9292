/*
 * Declares subscribing an observer and returning a disposable for the subscription.
 */
using System;

namespace UniRx
{
    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }
}
