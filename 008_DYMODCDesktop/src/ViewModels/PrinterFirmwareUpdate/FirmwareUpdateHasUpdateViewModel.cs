/*
 * View model for the screen announcing an available firmware update. It formats the offered
 * version and release date from the firmware manager into localized labels on every read. Its
 * Download command is created once on first read and runs the download action supplied by the
 * caller.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateHasUpdate", "FirmwareUpdateHasUpdate")]
    public class FirmwareUpdateHasUpdateViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private readonly Action _download;
        private DelegateCommand _downloadCommand;

        public FirmwareUpdateHasUpdateViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action download)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
            _download = download;
        }

        public string AvailableVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.AvailableFirmwareVersion.DisplayVersion);
        /// <summary>
        /// A missing release date puts an empty string into the format placeholder instead of
        /// reading Value of an empty nullable.
        /// </summary>
        public string AvailableReleaseDate => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.AvailableFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.AvailableFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

        public ICommand Download =>
            _downloadCommand ?? (_downloadCommand = new DelegateCommand(OnDownload));

        private void OnDownload()
        {
            _download?.Invoke();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

}
