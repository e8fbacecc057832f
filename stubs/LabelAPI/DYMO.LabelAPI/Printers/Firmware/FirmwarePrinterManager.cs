// Stand-in for the label engine's firmware manager: the installed and available firmware of a printer, read from and written to the printers settings file.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DYMO.LabelAPI.Printers.Firmware.Enums;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Printers.Firmware
{
    /// <summary>
    /// The download and the install read the available version's image where the settings file
    /// names one, and fail while it is not there; installing makes the available version the
    /// installed one. Each takes a moment, as over the wire: the program's Downloading and
    /// Installing screens are up before the result comes back to them.
    /// </summary>
    public class FirmwarePrinterManager : IFirmwarePrinterManager
    {
        #region fields

        private const int TransferMilliseconds = 250;

        private readonly BaseLegacyPrinterCommunication _communication;

        /// <summary>
        /// The available version whose image the last download fetched.
        /// </summary>
        private string _downloadedVersion;

        #endregion

        #region constructors

        public FirmwarePrinterManager(BaseLegacyPrinterCommunication communication)
        {
            _communication = communication;
        }

        #endregion

        #region properties

        private FirmwareEntry Firmware => _communication.Entry.Firmware;

        /// <summary>
        /// True once the available version's image is downloaded.
        /// </summary>
        public bool HasFirmware => _downloadedVersion != null && _downloadedVersion == Firmware?.AvailableVersion;

        public bool HasFirmwareUpdate => HasUpdate(Firmware);

        public bool HasFirmwareProblem => Firmware?.HasProblem == true;

        public FirmwareVersion FirmwareCurrentVersion => Version(Firmware?.Version);

        public FirmwareVersion InstalledFirmwareVersion => Version(Firmware?.Version);

        public DateTime? InstalledFirmwareReleaseDate => Firmware?.ReleaseDate;

        public FirmwareVersion AvailableFirmwareVersion => Version(Firmware?.AvailableVersion);

        public DateTime? AvailableFirmwareReleaseDate => Firmware?.AvailableReleaseDate;

        #endregion

        #region events

        public event EventHandler<bool> HasFirmwareUpdateChanged;

        public event EventHandler<bool> HasFirmwareProblemChanged;

        public event EventHandler FirmwareCurrentVersionChanged;

        #endregion

        #region methods

        /// <summary>
        /// The blockers the settings file lists, and PrinterIsNotConnectedToPc for a disconnected
        /// printer.
        /// </summary>
        public Task<FirmwareInstallBlocker> GetInstallBlockers()
        {
            var blockers = Firmware?.Blockers ?? FirmwareInstallBlocker.None;
            if (!_communication.IsConnected)
                blockers |= FirmwareInstallBlocker.PrinterIsNotConnectedToPc;
            return Task.FromResult(blockers);
        }

        /// <summary>
        /// True when there is an available version to install and its image is there.
        /// </summary>
        public async Task<bool> DownloadFirmware(IProgress<double> progress, CancellationToken token)
        {
            await Task.Delay(TransferMilliseconds, token);
            if (!HasFirmwareUpdate || !HasImage())
                return false;
            _downloadedVersion = Firmware.AvailableVersion;
            progress?.Report(100);
            return true;
        }

        /// <summary>
        /// Makes the available version the installed one and writes it to the settings file;
        /// false when there is none, its image is not there or the printer is not connected.
        /// </summary>
        public async Task<bool> InstallFirmware(IProgress<double> progress, CancellationToken token)
        {
            await Task.Delay(TransferMilliseconds, token);
            if (!HasFirmwareUpdate || !HasImage() || !_communication.IsConnected)
                return false;

            FirmwareEntry old = Clone(Firmware);
            Firmware.Version = Firmware.AvailableVersion;
            Firmware.ReleaseDate = Firmware.AvailableReleaseDate;
            Firmware.HasProblem = false;
            _communication.Save();
            progress?.Report(100);
            RaiseChanges(old, Firmware);
            return true;
        }

        /// <summary>
        /// Raises the events of what changed when the settings file was read again.
        /// </summary>
        internal void OnEntryChanged(PrinterEntry old, PrinterEntry fresh) => RaiseChanges(old.Firmware, fresh.Firmware);

        private void RaiseChanges(FirmwareEntry old, FirmwareEntry fresh)
        {
            if (old?.Version != fresh?.Version)
                FirmwareCurrentVersionChanged?.Invoke(this, EventArgs.Empty);
            if (HasUpdate(old) != HasUpdate(fresh))
                HasFirmwareUpdateChanged?.Invoke(this, HasUpdate(fresh));
            if ((old?.HasProblem == true) != (fresh?.HasProblem == true))
                HasFirmwareProblemChanged?.Invoke(this, fresh?.HasProblem == true);
        }

        private bool HasImage() => Firmware.AvailableFile == null
            || File.Exists(Path.GetFullPath(Firmware.AvailableFile, Path.GetDirectoryName(PrintersFile.Load().Path)));

        private static bool HasUpdate(FirmwareEntry firmware) => firmware?.AvailableVersion != null && firmware.AvailableVersion != firmware.Version;

        private static FirmwareVersion Version(string version) => version == null ? null : new FirmwareVersion(version);

        private static FirmwareEntry Clone(FirmwareEntry firmware) => new FirmwareEntry { Version = firmware.Version, AvailableVersion = firmware.AvailableVersion, HasProblem = firmware.HasProblem };

        #endregion
    }
}
