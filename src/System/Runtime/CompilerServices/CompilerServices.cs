using System;
using System.Security;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    ///   Represents an operation that will schedule continuation when the operation completes.
    /// </summary>
    internal interface INotifyCompletion
    {
        /// <summary>Schedules the continuation action to be invoked when the instance completes.</summary>
        /// <param name="continuation">The action to invoke when the operation completes.</param>
        void OnCompleted(Action continuation);
    }

    /// <summary>
    ///   Represents an awaiter that schedules continuations when an await operation completes.
    /// </summary>
    internal interface ICriticalNotifyCompletion : INotifyCompletion
    {
        /// <summary>
        /// Schedules the continuation action to be invoked when the instance completes.
        /// </summary>
        /// <param name="continuation">The action to invoke when the operation completes.</param>
        [SecurityCritical]
        void UnsafeOnCompleted(Action continuation);
    }
}
