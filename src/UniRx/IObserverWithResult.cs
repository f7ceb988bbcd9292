/*
 * An observer variant whose next, error and completion callbacks each return a result.
 */
using System;

namespace UniRx
{
    public interface IObserver<in TValue, out TResult>
    {
        TResult OnNext(TValue value);
        TResult OnError(Exception exception);
        TResult OnCompleted();
    }
}
