/*
 * Asks the user to confirm leaving the named network, using an interaction service fetched once
 * from the service locator in the static constructor. The Yes and No captions map to OK and
 * Cancel, so only an OK result counts as confirmation.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DialogLocalization = DYMO.DCDesktop.Resources.Localization.DialogLoc;

namespace DYMO.DCDesktop.Misc
{
	public static class NetworkConfigurationDialogHelper
	{
		private static IDesktopUserInteractionService UserInteractionService;

		static NetworkConfigurationDialogHelper()
		{
			UserInteractionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
		}

		public static async Task<bool> ConfirmDisconnectDialog(string networkSsid)
		{
			// The SSID fills the placeholder in the localized message. The dialog requests a 420
			// by 177 size.
			return await UserInteractionService.ShowOKCancelBox(DesktopLoc.DisconnectFromNetworkTitle,
				string.Format(DesktopLoc.DisconnectFromNetworkMessage, networkSsid),
				DialogLocalization.Yes,
				DialogLocalization.No,
				null,
				suggestedSize: new DYMOSize(420, 177)) == DYMOMessageBoxResult.OK;
		}
	}
}
