/*
 * Detects single clicks on a text field with a click gesture recognizer. Each click raises
 * OnCommandInitiated with the field as sender. Dispose removes that recognizer and clears the
 * field reference.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding
{
    public class TextFieldClickedNotification : ICommandInitiated
    {
        /// <summary>
        /// The recognizer is kept so Dispose can remove the same instance it added.
        /// </summary>
        private readonly NSClickGestureRecognizer _recognizer;

        public TextFieldClickedNotification(NSTextField textField)
        {
            // With DelaysPrimaryMouseButtonEvents off, the field still gets mouse events at once,
            // for editing and selection, while the recognizer fires alongside.
            _recognizer = new NSClickGestureRecognizer(OnTextFieldClicked)
            {
                NumberOfClicksRequired = 1,
                DelaysPrimaryMouseButtonEvents = false
            };
            TextField = textField;
            TextField.AddGestureRecognizer(_recognizer);
        }

        private void OnTextFieldClicked()
        {
            OnCommandInitiated?.Invoke(TextField, EventArgs.Empty);
        }
        #region ICommandInitiated implementation

        public event EventHandler OnCommandInitiated;

        protected NSTextField TextField { get; set; }
        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            // The null check makes repeated Dispose calls harmless.
            if (TextField != null)
            {
                TextField.RemoveGestureRecognizer(_recognizer);
                TextField = null;
            }
        }
        #endregion
    }
}
