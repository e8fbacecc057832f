/*
 * Records undo and redo steps by snapshotting the whole state through each registered UndoCommand,
 * before a transaction opens and after it commits. Only the outermost transaction records, and
 * nested ones share its step. Undo and Redo first commit any open transactions, then move one step
 * between the two stacks and restore that step's Before or After states through the same commands
 * in order. _lock guards the stacks and the open list, while reading and restoring state run
 * outside it.
 */
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.UndoService
{
    /// <summary>
    /// Keeps undo steps as the states its commands read before and after each transaction.
    /// </summary>
    [DYMOServiceExport(typeof(IUndoService))]
    public class DYMOUndoService : IUndoService
    {
        #region nested types

        private class Step
        {
            /// <summary>
            /// One value per command, in the order of _commands.
            /// </summary>
            public object[] Before;
            public object[] After;
        }

        #endregion

        #region fields

        private readonly object _lock = new object();
        private List<UndoCommand> _commands = new List<UndoCommand>();
        private readonly List<Transaction> _open = new List<Transaction>();
        private readonly Stack<Step> _undo = new Stack<Step>();
        private readonly Stack<Step> _redo = new Stack<Step>();
        /// <summary>
        /// Set during Restore so that transactions opened and ended by the commands' restore record
        /// nothing.
        /// </summary>
        private bool _restoring;

        #endregion

        #region properties

        private IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        public bool UndoAvailable => _undo.Count > 0;

        public bool RedoAvailable => _redo.Count > 0;

        public int Count => _undo.Count;

        #endregion

        #region methods

        public void InitializeService(IEnumerable<UndoCommand> commands)
        {
            // Replaces the commands and discards all history, since old steps hold one state per
            // old command.
            _commands = commands.ToList();
            InitializeStack();
        }

        public void InitializeStack()
        {
            List<Transaction> open;
            lock (_lock)
            {
                _undo.Clear();
                _redo.Clear();
                // Open transactions are taken out under the lock and closed after it, so any End
                // they reach finds them gone from _open and records nothing.
                open = _open.ToList();
                _open.Clear();
            }
            foreach (Transaction transaction in open)
                transaction.Close();
        }

        public ITransaction CreateTransaction(bool allowDuplicates = false, bool generateTicket = false)
        {
            lock (_lock)
            {
                // Only a transaction opened while no own-step one is open, or one asking for a
                // ticket, reads the state and records. For example, B opened inside A gets no
                // Before, and A's commit records both edits as one step.
                bool isOwnStep = generateTicket || !_open.Any(t => t.IsOwnStep);
                var transaction = new Transaction(this, isOwnStep ? ReadState() : null, allowDuplicates, isOwnStep);
                _open.Add(transaction);
                return transaction;
            }
        }

        public void Undo()
        {
            CommitOpen();
            Step step;
            lock (_lock)
            {
                // With nothing to undo, returns without publishing an event.
                if (_undo.Count == 0)
                    return;
                step = _undo.Pop();
                _redo.Push(step);
            }
            // Restored outside the lock, after the step has already moved to the redo stack.
            Restore(step.Before);
            EventService.GetEvent<UndoServiceStateChangedEvent>().Publish(EUndoServiceState.Undo);
        }

        public void Redo()
        {
            CommitOpen();
            Step step;
            lock (_lock)
            {
                if (_redo.Count == 0)
                    return;
                step = _redo.Pop();
                _undo.Push(step);
            }
            Restore(step.After);
            EventService.GetEvent<UndoServiceStateChangedEvent>().Publish(EUndoServiceState.Redo);
        }

        /// <summary>
        /// Ends the transaction: a commit records its step when the state changed (or duplicates
        /// are allowed); a rollback restores the state it began with.
        /// </summary>
        internal void End(Transaction transaction, bool commit)
        {
            lock (_lock)
            {
                // A transaction already ended, or cleared by InitializeStack, is ignored, so
                // committing twice records only once.
                if (!_open.Remove(transaction))
                    return;
            }
            if (!transaction.IsOwnStep || _restoring)
                return;

            if (!commit)
            {
                Restore(transaction.Before);
                return;
            }

            object[] after = ReadState();
            // States compare element by element with Equals; an unchanged state records no step
            // unless duplicates are allowed.
            if (!transaction.AllowDuplicates && after.SequenceEqual(transaction.Before))
                return;
            lock (_lock)
            {
                _undo.Push(new Step { Before = transaction.Before, After = after });
                // A new step drops the redo history.
                _redo.Clear();
            }
            EventService.GetEvent<UndoServiceStateChangedEvent>().Publish(EUndoServiceState.Do);
        }

        /// <summary>
        /// Commits the transactions still open (an edit in progress), so that an undo or redo
        /// takes the edit as a step of its own and the edit's later commit records nothing.
        /// </summary>
        private void CommitOpen()
        {
            List<Transaction> open;
            // Copied under the lock and committed outside it, because committing reads state
            // through the commands.
            lock (_lock)
                open = _open.ToList();
            foreach (Transaction transaction in open)
                transaction.Commit();
        }

        private object[] ReadState() => _commands.Select(c => c.Read()).ToArray();

        /// <summary>
        /// Restores the states in the order of the commands; transactions the restore opens record
        /// nothing.
        /// </summary>
        private void Restore(object[] state)
        {
            _restoring = true;
            try
            {
                // Bounded by both lengths, so a state with fewer entries than there are commands
                // restores only the first commands.
                for (int i = 0; i < _commands.Count && i < state.Length; i++)
                    _commands[i].Restore(state[i]);
            }
            finally
            {
                // Reset in finally so a failing restore does not leave later transactions
                // unrecorded.
                _restoring = false;
            }
        }

        #endregion
    }
}
