/*
 * Declares publishing a message of any type and returning a Unit observable.
 */
using System;
using UnityEngine;

namespace UniRx
{
    public interface IAsyncMessagePublisher
    {
        IObservable<Unit> PublishAsync<T>(T message);
    }
}
