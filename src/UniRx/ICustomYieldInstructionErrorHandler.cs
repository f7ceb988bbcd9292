/*
 * Exposes an error state and switches that force rethrowing on error off or on.
 */
using System;
using UnityEngine;

namespace UniRx
{
    internal interface ICustomYieldInstructionErrorHandler
    {
        bool HasError { get; }
        Exception Error { get; }

        bool IsReThrowOnError { get; }
        void ForceDisableRethrowOnError();
        void ForceEnableRethrowOnError();
    }
}
