/*
 * Backs the custom-consumable-detected view. Its only behaviour is a command that opens the
 * support page in an external process.
 */
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.ServiceLocator;
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc.Updates;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Threading;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources;
using DYMO.CrossPlatform.Common.Helpers;
using Zeroconf;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("CustomConsumableDetected", "CustomConsumableDetected")]
    public class CustomConsumableDetectedViewModel : BaseViewModelWithServices
    {
	    private string SupportLink => "labelvendor.example/support";

	    #region UI Commands

	    private DelegateCommand _openSupportCommand;

	    /// <summary>
	    /// Created once on first access and cached in the field above.
	    /// </summary>
	    public ICommand OpenSupportCommand => _openSupportCommand ??= new DelegateCommand(OnOpenSupport);

	    private void OnOpenSupport()
	    {
		    // UriBuilder prefixes the https scheme to the support text before the result is handed
		    // to the process helper.
		    var uri = new UriBuilder(Uri.UriSchemeHttps, SupportLink);
		    var processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
		    processHelper.StartProcess(uri.ToString(), false);
	    }

        #endregion
    }
}
