using System;

namespace DYMO.CrossPlatform.Common.MVVM
{
    /// <summary>
    /// Command without a parameter; the parameter given to Execute and CanExecute is ignored.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : base(p => execute(), canExecute == null ? null : p => canExecute())
        {
        }
    }
}
