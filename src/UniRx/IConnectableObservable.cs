/*
 * Extends the observable interface with a Connect method that returns a disposable.
 */
using System;

namespace UniRx
{
    public interface IConnectableObservable<out T> : IObservable<T>
    {
        IDisposable Connect();
    }
}
