using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.Dialogs
{
    /// <summary>
    /// Represnts OK message dialog.
    /// </summary>
    [Storyboard("OKMessageBox", "OKMessageBox")]
    public class OKMessageBoxViewModel : BaseMessageBoxViewModel
    {
        #region Properties

        private string _okText;

        /// <summary>
        /// Gets or sets the OK text.
        /// </summary>
        public string OKText
        {
            get { return _okText; }
            set { _okText = value; OnPropertyChanged("OKText"); }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="OKMessageBoxViewModel" /> class.
        /// </summary>
        public OKMessageBoxViewModel(string title, string message, string okText = null, object content = null)
            : base(title, message, content)
        {
            // A null or empty caption falls back to the localized OK text.
            if (string.IsNullOrEmpty(okText))
            {
                OKText = DialogLoc.OK;
            }
            else
            {
                OKText = okText;
            }
        }

        #region Commands

        private DelegateCommand _okCommand;

        /// <summary>
        /// Gets the command that is invoked when OK button is clicked.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new DelegateCommand(OnOK));
            }
        }

        private void OnOK()
        {
            // Result is set before Completed fires so listeners read OK.
            Result = DYMOMessageBoxResult.OK;
            OnCompleted();
        }

        #endregion Commands
    }
}
