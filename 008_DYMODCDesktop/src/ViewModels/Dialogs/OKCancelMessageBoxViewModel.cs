using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.Dialogs
{
    /// <summary>
    /// Represnts OK/Cancel message dialog.
    /// </summary>
    [Storyboard("OKCancelMessageBox", "OKCancelMessageBox")]
    public class OKCancelMessageBoxViewModel : OKMessageBoxViewModel
    {
        #region Properties

        private string _cancelText;

        /// <summary>
        /// Gets or sets the cancel text.
        /// </summary>
        public string CancelText
        {
            get { return _cancelText; }
            set { _cancelText = value; OnPropertyChanged("CancelText"); }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="OKCancelMessageBoxViewModel" /> class.
        /// </summary>
        public OKCancelMessageBoxViewModel(string title, string message, string okText = null, string cancelText = null, object content = null)
            : base(title, message, okText, content)
        {
            // A null or empty caption falls back to the localized Cancel text.
            if (string.IsNullOrEmpty(cancelText))
            {
                CancelText = DialogLoc.Cancel;
            }
            else
            {
                CancelText = cancelText;
            }
        }

        #region Commands

        private DelegateCommand _cancelCommand;

        /// <summary>
        /// Gets the command that is invoked when cancel button is clicked.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));
            }
        }

        private void OnCancel()
        {
            // Result is set before Completed fires so listeners read Cancel.
            Result = DYMOMessageBoxResult.Cancel;
            OnCompleted();
        }

        #endregion Commands
    }
}
