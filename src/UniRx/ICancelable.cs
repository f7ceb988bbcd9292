using System;

namespace UniRx
{
    // IDisposable but indicate cancellable, same as IDisposable.
    public interface ICancelable : IDisposable
    {
        /// <summary>
        /// Lets callers check for cancellation without disposing.
        /// </summary>
        bool IsDisposed { get; }
    }
}
