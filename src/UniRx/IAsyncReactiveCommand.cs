/*
 * Declares a command with an observable CanExecute flag, execution, and async handlers returning
 * Unit observables.
 */
using System;

namespace UniRx
{
    public interface IAsyncReactiveCommand<T> // like delegate Func<Task>
    {
        IReadOnlyReactiveProperty<bool> CanExecute { get; }

        IDisposable Execute(T parameter);

        IDisposable Subscribe(Func<T, IObservable<Unit>> asyncAction);
    }
}
