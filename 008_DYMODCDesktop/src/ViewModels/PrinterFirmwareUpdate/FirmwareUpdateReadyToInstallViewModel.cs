/*
 * Backs the screen shown once firmware is ready to install. Both display strings are read live
 * from the firmware manager on each access. The Install command runs the callback the parent
 * passed in, which moves the parent into its installing state.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;

[Storyboard("FirmwareUpdateReadyToInstall", "FirmwareUpdateReadyToInstall")]
public class FirmwareUpdateReadyToInstallViewModel : BaseViewModel, IDisposable
{
    private readonly IFirmwarePrinterManager _firmwarePrinterManager;
    private readonly Action _install;

    public FirmwareUpdateReadyToInstallViewModel(IFirmwarePrinterManager firmwarePrinterManager, Action install)
    {
        _firmwarePrinterManager = firmwarePrinterManager;
        _install = install;
    }

    public string AvailableVersion
        => string.Format(PrinterFirmwareUpdateLoc.FirmwareVersion, _firmwarePrinterManager.AvailableFirmwareVersion.DisplayVersion);

    /// <summary>
    /// With no known release date, the localized template is filled with an empty string rather
    /// than omitted.
    /// </summary>
    public string AvailableReleaseDate
        => string.Format(PrinterFirmwareUpdateLoc.FirmwareReleaseDate, _firmwarePrinterManager.AvailableFirmwareReleaseDate.HasValue ? _firmwarePrinterManager.AvailableFirmwareReleaseDate.Value.ToShortDateString() : string.Empty);

    private DelegateCommand _installCommand;

    /// <summary>
    /// The command is created on first access and reused afterwards.
    /// </summary>
    public ICommand Install
        => _installCommand ?? (_installCommand = new DelegateCommand(OnInstall));

    private void OnInstall()
    {
        _install?.Invoke();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
