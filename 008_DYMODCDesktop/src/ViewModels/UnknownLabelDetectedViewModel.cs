/*
 * Shows the unknown-label notice and offers a command that turns the fixed support string into an
 * https URL with UriBuilder and hands it to the platform IProcessHelper.
 */
using System;
using System.Windows.Input;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("UnknownLabelDetected", "UnknownLabelDetected")]
    public class UnknownLabelDetectedViewModel : BaseViewModelWithServices
    {
        private DelegateCommand _openSupportCommand;

        public string SupportLink => "vendor.example/contactus";

        public ICommand OpenSupportCommand => _openSupportCommand = _openSupportCommand ?? new DelegateCommand(OnOpenSupport);

        private void OnOpenSupport()
        {
            var url = new UriBuilder(Uri.UriSchemeHttps, SupportLink).ToString();
            var processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            processHelper.StartProcess(url, false);
        }
    }
}
