using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Undo and redo of label changes. Changes are recorded through transactions; each undo step
    /// restores what the undo commands read before the transaction. A change of the stack is
    /// announced with UndoServiceStateChangedEvent.
    /// </summary>
    public interface IUndoService
    {
        /// <summary>
        /// Sets the commands that read and restore the state (label info, label) in their order.
        /// </summary>
        void InitializeService(IEnumerable<UndoCommand> commands);

        /// <summary>
        /// Empties the undo and redo stacks and closes the open transactions.
        /// </summary>
        void InitializeStack();

        /// <param name="allowDuplicates">True: a step is recorded even when nothing changed.</param>
        /// <param name="generateTicket">True: the transaction records its own step even inside
        /// another open transaction; otherwise it joins the open one.</param>
        ITransaction CreateTransaction(bool allowDuplicates = false, bool generateTicket = false);

        void Undo();

        void Redo();

        bool UndoAvailable { get; }

        bool RedoAvailable { get; }

        /// <summary>
        /// The number of steps that can be undone.
        /// </summary>
        int Count { get; }
    }
}
