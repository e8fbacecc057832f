/*
 * Extends the OK/Cancel message box view model with a No button. Choosing No sets the result to No
 * and completes the dialog; the OK and Cancel handling, Result and OnCompleted come from the base
 * class.
 */
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.Dialogs
{
    /// <summary>
    /// ViewModel for the MessageBox with Yes, No and Cancel buttons.
    /// </summary>
    [Storyboard("YesNoCancelMessageBox", "YesNoCancelMessageBox")]
    public class YesNoCancelViewModel : OKCancelMessageBoxViewModel
    {

        #region Fields

        private string _noText;
        private DelegateCommand _noCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text of the No Button
        /// </summary>
        public string NoText
        {
            get { return _noText; }
            set 
            { 
                _noText = value;
                OnPropertyChanged(nameof(NoText));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public ICommand NoCommand => _noCommand ?? (_noCommand = new DelegateCommand(OnNo));

        #endregion

        #region Command Action Methods

        private void OnNo()
        {
            // The result is set before OnCompleted so that whatever completion notifies already
            // sees No.
            Result = DYMOMessageBoxResult.No;
            OnCompleted();
        }

        #endregion

        #region Constructors

        public YesNoCancelViewModel(string title, string message, string okText = null, string noText = null, string cancelText = null, object content = null) : base(title, message, okText, cancelText, content)
        {
            // A null or empty noText falls back to the localized DialogLoc.No text.
            if (string.IsNullOrEmpty(noText))
            {
                NoText = DialogLoc.No;
            }
            else
            {
                NoText = noText;
            }
        }

        #endregion

    }
}
