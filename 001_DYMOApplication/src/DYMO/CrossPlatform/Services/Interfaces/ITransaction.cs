using System;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The changes made while the transaction is in progress become one undo step when it is
    /// committed. Disposing a transaction in progress commits it.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        ETransactionState State { get; }

        event EventHandler<ETransactionState> OnStateChanged;

        void Commit();

        /// <summary>
        /// Restores what the transaction changed; no undo step is recorded.
        /// </summary>
        void Rollback();
    }
}
