/*
 * View model for the install-failed screen. It shows the offered firmware version and release date
 * and exposes two lazily created, cached commands. Retry calls the caller's retry action. Support
 * opens a fixed support address through a process helper that is resolved from the service locator
 * only when the command runs.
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
    [Storyboard("FirmwareUpdateInstallFailed", "FirmwareUpdateInstallFailed")]
    public class FirmwareUpdateInstallFailedViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private readonly Action _retry;
        private DelegateCommand _retryCommand;
        private DelegateCommand _supportCommand;

        public FirmwareUpdateInstallFailedViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action retry)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
            _retry = retry;
        }

        public string AvailableVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.AvailableFirmwareVersion.DisplayVersion);
        /// <summary>
        /// With no release date the format receives an empty string, so the property never reads
        /// Value of an empty nullable.
        /// </summary>
        public string AvailableReleaseDate => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.AvailableFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.AvailableFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

        public ICommand Retry =>
            _retryCommand ?? (_retryCommand = new DelegateCommand(OnRetry));

        private void OnRetry()
        {
            _retry?.Invoke();
        }

        public ICommand Support =>
            _supportCommand ?? (_supportCommand = new DelegateCommand(OnSupport));

        private void OnSupport()
        {
            // The helper is resolved on each click rather than held in a field, so constructing
            // the view model needs no process helper.
            IProcessHelper processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            processHelper.StartProcess("https://vendor.example/contactus");
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }


}
