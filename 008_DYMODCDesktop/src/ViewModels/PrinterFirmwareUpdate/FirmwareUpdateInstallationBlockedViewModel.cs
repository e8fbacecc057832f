/*
 * View model for the screen shown when installation cannot proceed. The caller passes the set of
 * blocking conditions to DisplayError, which maps the first matching one to a localized reason and
 * description that the view binds to. The offered version and release date come from the firmware
 * manager, as on the other screens. Both reason texts start empty and raise change notifications
 * only when their value actually changes.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Printers.Firmware.Enums;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate
{
    [Storyboard("FirmwareUpdateInstallationBlocked", "FirmwareUpdateInstallationBlocked")]
    public class FirmwareUpdateInstallationBlockedViewModel : BaseViewModel, IDisposable
    {
        private readonly IFirmwarePrinterManager _firmwarePrinterManager;
        private string _blockReason;
        private string _blockReasonDescription;
        private DelegateCommand _installCommand;

        public FirmwareUpdateInstallationBlockedViewModel(IFirmwarePrinterManager firmwarePrinterManager)
        {
            _firmwarePrinterManager = firmwarePrinterManager;
            _blockReason = string.Empty;
            // Starting from empty strings keeps the bound reason labels blank until DisplayError
            // runs.
            _blockReasonDescription = string.Empty;
        }

        /// <summary>
        /// Flags are tested in a fixed order and only the first match is shown. With both
        /// PrinterIsOffline and InsufficientBatteryLevel set, the screen reports the communication
        /// error, not the low battery. Not connected, unavailable and offline all map to the same
        /// communication message.
        /// </summary>
        public void DisplayError(FirmwareInstallBlocker blockers)
        {
            if (blockers.HasFlag(FirmwareInstallBlocker.PrinterIsNotConnectedToPc))
            {
                BlockReason = PrinterFirmwareUpdateLoc.CommunicationError;
                BlockReasonDescription = PrinterFirmwareUpdateLoc.CommunicationErrorDescription;
            }
            else if (blockers.HasFlag(FirmwareInstallBlocker.PrinterIsUnavailable))
            {
                BlockReason = PrinterFirmwareUpdateLoc.CommunicationError;
                BlockReasonDescription = PrinterFirmwareUpdateLoc.CommunicationErrorDescription;
            }
            else if (blockers.HasFlag(FirmwareInstallBlocker.PrinterIsOffline))
            {
                BlockReason = PrinterFirmwareUpdateLoc.CommunicationError;
                BlockReasonDescription = PrinterFirmwareUpdateLoc.CommunicationErrorDescription;
            }
            else if (blockers.HasFlag(FirmwareInstallBlocker.InsufficientBatteryLevel))
            {
                BlockReason = PrinterFirmwareUpdateLoc.BatteryLow;
                BlockReasonDescription = PrinterFirmwareUpdateLoc.BatteryLowDescription;
            }
            else if (blockers.HasFlag(FirmwareInstallBlocker.PrinterFirmwareInstallErrored))
            {
                // An install error, like a value matching none of the tested flags, clears both
                // texts, so a later DisplayError call always replaces any earlier reason.
                BlockReason = string.Empty;
                BlockReasonDescription = string.Empty;
            }
            else
            {
                BlockReason = string.Empty;
                BlockReasonDescription = string.Empty;
            }
        }

        public string AvailableVersion => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.AvailableFirmwareVersion.DisplayVersion);
        public string AvailableReleaseDate => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.AvailableFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.AvailableFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

        public string BlockReason
        {
            get { return _blockReason; }
            private set
            {
                // The equality check skips notification when DisplayError writes the same text
                // again. For example, two calls with the offline flag raise PropertyChanged only
                // on the first. Only DisplayError can set these, through the private setters.
                if (value == _blockReason)
                    return;

                _blockReason = value;
                OnPropertyChanged();
            }
        }

        public string BlockReasonDescription
        {
            get { return _blockReasonDescription; }
            private set
            {
                if (value == _blockReasonDescription)
                    return;

                _blockReasonDescription = value;
                OnPropertyChanged();
            }
        }

        public ICommand Install =>
            _installCommand ?? (_installCommand = new DelegateCommand(OnInstall, OnCanInstall));

        private bool OnCanInstall()
        {
            return false;
        }

        private void OnInstall()
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }


}
