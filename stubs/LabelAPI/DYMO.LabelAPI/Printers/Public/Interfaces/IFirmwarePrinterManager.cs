// Stand-in for the label engine's IFirmwarePrinterManager: the installed and available firmware of a printer.
using System;
using System.Threading;
using System.Threading.Tasks;
using DYMO.LabelAPI.Printers.Firmware;
using DYMO.LabelAPI.Printers.Firmware.Enums;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IFirmwarePrinterManager
    {
        bool HasFirmware { get; }

        bool HasFirmwareUpdate { get; }

        bool HasFirmwareProblem { get; }

        FirmwareVersion FirmwareCurrentVersion { get; }

        FirmwareVersion InstalledFirmwareVersion { get; }

        DateTime? InstalledFirmwareReleaseDate { get; }

        FirmwareVersion AvailableFirmwareVersion { get; }

        DateTime? AvailableFirmwareReleaseDate { get; }

        event EventHandler<bool> HasFirmwareUpdateChanged;

        event EventHandler<bool> HasFirmwareProblemChanged;

        event EventHandler FirmwareCurrentVersionChanged;

        Task<FirmwareInstallBlocker> GetInstallBlockers();

        Task<bool> DownloadFirmware(IProgress<double> progress, CancellationToken token);

        Task<bool> InstallFirmware(IProgress<double> progress, CancellationToken token);
    }
}
