using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Interactions;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings
{
    /// <summary>
    /// Executes a command each time its notification fires (a click, a menu choice, an event), if
    /// the command can execute. A notification with enabling is kept enabled only while the
    /// command can execute; as after any UI event, the commands are then asked again whether they
    /// can execute (a Next makes Previous possible).
    /// </summary>
    public class CommandBinding : IDisposable
    {
        private ICommand _command;
        private object _parameter;
        private (object Target, string PropName) _boundParameter;
        // A notification given through When belongs to the caller and is not disposed here.
        private ICommandInitiated _callerNotification;

        public static CommandBinding Create()
        {
            return new CommandBinding();
        }

        public ICommandInitiated Notification { get; set; }

        #region Fluent configuration

        public CommandBinding When(ICommandInitiated notification)
        {
            Notification = _callerNotification = notification;
            return this;
        }

        /// <summary>
        /// The command starts when the object raises the named event.
        /// </summary>
        public CommandBinding OnEvent(object obj, string eventName)
        {
            Notification = new EventNotification(obj, eventName);
            return this;
        }

        public CommandBinding Execute(ICommand command)
        {
            _command = command;
            return this;
        }

        public CommandBinding WithParameter(object parameter)
        {
            _parameter = parameter;
            return this;
        }

        /// <summary>
        /// The parameter is read from the object's property each time the command runs.
        /// </summary>
        public CommandBinding WithBoundParameter(object obj, string propName)
        {
            _boundParameter = (obj, propName);
            return this;
        }

        #endregion

        private object Parameter
        {
            get { return _boundParameter.Target != null ? PropertyPath.GetValue(_boundParameter.Target, _boundParameter.PropName) : _parameter; }
        }

        public CommandBinding Bind()
        {
            Notification.OnCommandInitiated += CommandInitiated;
            _command.CanExecuteChanged += CanExecuteChanged;
            UpdateEnabled();
            return this;
        }

        private void CommandInitiated(object sender, EventArgs e)
        {
            object parameter = Parameter;
            if (_command.CanExecute(parameter))
            {
                _command.Execute(parameter);
                DYMOCommandManager.Instance.InvalidateRequerySuggested();
            }
        }

        private void CanExecuteChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            if (Notification is ICommandInitiatedWithEnabling enabling)
                enabling.Enabled = _command.CanExecute(Parameter);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            if (Notification == null)
                return;

            Notification.OnCommandInitiated -= CommandInitiated;
            _command.CanExecuteChanged -= CanExecuteChanged;
            if (Notification != _callerNotification)
                Notification.Dispose();
            Notification = null;
        }

        #endregion
    }
}
