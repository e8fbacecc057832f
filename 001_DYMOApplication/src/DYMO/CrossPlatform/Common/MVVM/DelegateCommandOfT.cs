using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Helpers;

namespace DYMO.CrossPlatform.Common.MVVM
{
    /// <summary>
    /// Command that runs a delegate with a typed parameter. Without a canExecute delegate it can
    /// always execute; a null parameter reaches the delegates as default(T).
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        #region ICommand implementation

        /// <summary>
        /// Raised by RaiseCanExecuteChanged and by DYMOCommandManager.InvalidateRequerySuggested.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                DYMOCommandManager.Instance.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChanged -= value;
                DYMOCommandManager.Instance.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(Cast(parameter));
        }

        #endregion

        /// <summary>
        /// Tells bound controls to ask CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Cast(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
