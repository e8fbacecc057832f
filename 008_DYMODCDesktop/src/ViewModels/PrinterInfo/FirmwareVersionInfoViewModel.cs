/*
 * Shows the printer's current firmware version as localized text, along with whether any version
 * is known. It handles the firmware manager's update-flag and version events and re-raises the
 * matching notifications, while both properties read the manager on each access. Dispose detaches
 * both handlers.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class FirmwareVersionInfoViewModel : BaseViewModel, IDisposable
    {
        #region Variables
        private readonly IFirmwarePrinterManager? _firmwarePrinterManager;

        #endregion // Variables

        #region Constructors

        internal FirmwareVersionInfoViewModel(IFirmwarePrinterManager? firmwarePrinterManager)
        {
            _firmwarePrinterManager = firmwarePrinterManager;

            if (_firmwarePrinterManager != null)
            {
                _firmwarePrinterManager.HasFirmwareUpdateChanged += OnHasFirmwareUpdateChanged;
                _firmwarePrinterManager.FirmwareCurrentVersionChanged += OnFirmwareCurrentVersionChanged;
            }
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Known when the manager reports a current version object; a null manager gives false.
        /// </summary>
        public bool HasFirmwareInfo => _firmwarePrinterManager?.FirmwareCurrentVersion != null;

        /// <summary>
        /// With no version, the format string receives an empty string, so the label is shown
        /// without a number.
        /// </summary>
        public string FirmwareCurrentVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager?.FirmwareCurrentVersion != null ? _firmwarePrinterManager.FirmwareCurrentVersion.DisplayVersion : string.Empty);

        #endregion // Properties
        #region Private

        /// <summary>
        /// The version event refreshes only the text, while HasFirmwareInfo is refreshed on the
        /// update-flag event below.
        /// </summary>
        private void OnFirmwareCurrentVersionChanged(object sender, EventArgs e) => OnPropertyChanged(nameof(FirmwareCurrentVersion));

        private void OnHasFirmwareUpdateChanged(object? sender, bool e) => OnPropertyChanged(nameof(HasFirmwareInfo));

        #endregion // Private

        #region IDisposable 

        public void Dispose()
        {
            if (_firmwarePrinterManager != null)
            {
                _firmwarePrinterManager.HasFirmwareUpdateChanged -= OnHasFirmwareUpdateChanged;
                _firmwarePrinterManager.FirmwareCurrentVersionChanged -= OnFirmwareCurrentVersionChanged;
            }

            GC.SuppressFinalize(this);
        }

        #endregion //IDisposable 
    }

}
