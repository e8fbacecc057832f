/*
 * View model for the download-failed screen. Each time a binding reads the version or release
 * date, it formats them from the firmware manager's offered firmware. Its Retry command is created
 * on first read and then reused, and it hands control back through the retry action given at
 * construction.
 */
using System;
using System.Windows.Input;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateDownloadFailed", "FirmwareUpdateDownloadFailed")]
    public class FirmwareUpdateDownloadFailedViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private readonly Action _retry;
        private DelegateCommand _retryCommand;

        public FirmwareUpdateDownloadFailedViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action retry)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
            _retry = retry;
        }

        public string AvailableVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.AvailableFirmwareVersion.DisplayVersion);
        /// <summary>
        /// With no known release date, the placeholder gets an empty string rather than a date, so
        /// the label still shows its fixed text and Value is never read.
        /// </summary>
        public string AvailableReleaseDate => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.AvailableFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.AvailableFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

        public ICommand Retry =>
            _retryCommand ?? (_retryCommand = new DelegateCommand(OnRetry));

        private void OnRetry()
        {
            _retry?.Invoke();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }


}
