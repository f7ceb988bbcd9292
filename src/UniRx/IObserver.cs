/*
 * Declares the three observer callbacks: next value, error and completion.
 */
using System;

namespace UniRx
{
    public interface IObserver<in T> // T is value
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }
}
