/*
 * Hosts one view model inside a window. Setting DisplayedViewModel raises a change notification so
 * the bound view can swap to the new content.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Library.TypeConfiguration;

namespace DYMO.DCDesktop.ViewModels
{
    public class DisplayWindowViewModel : BaseViewModelWithServices
    {
        private BaseViewModel _displayModel;
        public BaseViewModel DisplayedViewModel
        {
            get {return _displayModel;}
            set 
            {
                _displayModel = value; ;
                OnPropertyChanged("DisplayedViewModel");
            }
        }
    }
}
