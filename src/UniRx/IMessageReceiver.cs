/*
 * Declares obtaining an observable stream of messages of a given type.
 */
using System;

namespace UniRx
{
    public interface IMessageReceiver
    {
        IObservable<T> Receive<T>();
    }
}
