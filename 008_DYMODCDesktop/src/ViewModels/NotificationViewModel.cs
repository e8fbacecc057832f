/*
 * Holds a single notification text and raises a change notification whenever it is set, so bound
 * views can refresh it.
 */
using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.DCDesktop.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }
    }
}
