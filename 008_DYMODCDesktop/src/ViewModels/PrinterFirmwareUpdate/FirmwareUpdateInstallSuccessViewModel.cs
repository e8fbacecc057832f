/*
 * View model for the install-success screen. Unlike the other screens it reads the installed
 * firmware rather than the offered one. It formats that version and release date into localized
 * labels on every read, so they match what the manager reports when bound.
 */
using System;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateInstallSuccess", "FirmwareUpdateInstallSuccess")]
    public class FirmwareUpdateInstallSuccessViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;

        public FirmwareUpdateInstallSuccessViewModel(IFirmwarePrinterManager firmwarePrinterManager)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
        }

        public string InstalledVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.InstalledFirmwareVersion.DisplayVersion);
        /// <summary>
        /// An unknown installed release date becomes an empty placeholder value.
        /// </summary>
        public string InstalledReleaseDate => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.InstalledFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.InstalledFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
