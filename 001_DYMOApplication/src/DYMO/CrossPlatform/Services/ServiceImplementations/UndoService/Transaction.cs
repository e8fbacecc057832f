/*
 * Carries one undo transaction of the service from its start to its end. It starts InProgress, and
 * the first Commit or Rollback passes it to the service's End with true or false, then sets the
 * final state and raises OnStateChanged. Any later call to either method does nothing, and Dispose
 * commits, so a using block commits unless it was rolled back first.
 */
using System;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.UndoService
{
    /// <summary>
    /// A transaction of DYMOUndoService: it holds the state read when it began.
    /// </summary>
    internal class Transaction : ITransaction
    {
        #region fields

        private readonly DYMOUndoService _service;

        #endregion

        #region constructors

        internal Transaction(DYMOUndoService service, object[] before, bool allowDuplicates, bool isOwnStep)
        {
            _service = service;
            Before = before;
            AllowDuplicates = allowDuplicates;
            IsOwnStep = isOwnStep;
        }

        #endregion

        #region properties

        internal object[] Before { get; }

        internal bool AllowDuplicates { get; }

        /// <summary>
        /// False when the transaction joined an open one, which then records the step.
        /// </summary>
        internal bool IsOwnStep { get; }

        public ETransactionState State { get; private set; } = ETransactionState.InProgress;

        public event EventHandler<ETransactionState> OnStateChanged;

        #endregion

        #region methods

        public void Commit()
        {
            if (State != ETransactionState.InProgress)
                return;
            // End returns before the state changes, so OnStateChanged handlers run only after the
            // service has finished.
            _service.End(this, true);
            SetState(ETransactionState.Commited);
        }

        public void Rollback()
        {
            if (State != ETransactionState.InProgress)
                return;
            _service.End(this, false);
            SetState(ETransactionState.RolledBack);
        }

        /// <summary>
        /// Commits a transaction still in progress.
        /// </summary>
        public void Dispose() => Commit();

        /// <summary>
        /// Skips both the InProgress check and End, yet still raises OnStateChanged.
        /// </summary>
        internal void Close() => SetState(ETransactionState.Closed);

        private void SetState(ETransactionState state)
        {
            State = state;
            OnStateChanged?.Invoke(this, state);
        }

        #endregion
    }
}
