using System;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.UndoService
{
    /// <summary>
    /// Reads a piece of state for the undo service and restores it. States are compared with
    /// Equals to tell whether a transaction changed anything.
    /// </summary>
    public class UndoCommand
    {
        private readonly Func<object> _read;
        private readonly Action<object> _restore;

        public UndoCommand(Func<object> read, Action<object> restore)
        {
            _read = read;
            _restore = restore;
        }

        public object Read() => _read();

        public void Restore(object state) => _restore(state);
    }
}
