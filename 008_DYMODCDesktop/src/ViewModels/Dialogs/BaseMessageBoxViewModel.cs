using DYMO.DCDesktop.Interfaces;

namespace DYMO.DCDesktop.ViewModels.Dialogs
{
    /// <summary>
    /// Represnts base message dialog.
    /// </summary>
    public abstract class BaseMessageBoxViewModel : DYMO.CrossPlatform.Common.MVVM.BaseViewModel, ICloseableDialog
    {
        #region Properties

        private string _title;

        /// <summary>
        /// Gets or sets the message box tile.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private string _message;

        /// <summary>
        /// Gets or sets the message box text.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        private object _content;

        /// <summary>
        /// Gets or sets the extra content to be displayed inside the message box.
        /// </summary>
        public object Content
        {
            get { return _content; }
            set { _content = value; OnPropertyChanged("Content"); }
        }

        /// <summary>
        /// Gets or sets the message box result.
        /// </summary>
        public DYMOMessageBoxResult Result { get; protected set; }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMessageBoxViewModel" /> class.
        /// </summary>
        public BaseMessageBoxViewModel(string title, string message, object content)
        {
            Title = title;
            Message = message;
            Content = content;
        }

        #region ICloseableDialog members & events

        /// <inheritdoc />
        public event System.EventHandler Completed;

        /// <summary>
        /// Raised by subclasses after Result is set, so handlers see the final choice.
        /// </summary>
        protected void OnCompleted()
        {
            if (Completed != null)
            {
                // Passes null event args; subscribers read Result from the sender instead.
                Completed(this, null);
            }
        }
        #endregion ICloseableDialog members & events
    }
}
