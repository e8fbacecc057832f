/*
 * Runs the firmware-update panel as a state machine. The constructor finds the printer's firmware
 * manager, if its communication object supports firmware management, and its connection info,
 * subscribes to their change events and picks a starting state. Every assignment to State builds a
 * fresh child view model for CurrentStateViewModel and hands it callbacks that move to the next
 * state, so transitions are driven by actions in the child screens. After download, a background
 * loop polls install blockers every 500 ms and switches between ReadyToInstall and
 * InstallationBlocked until it is cancelled. IsApplicable is re-raised whenever the state or the
 * printer's flags change, and Dispose stops polling and unsubscribes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers.Firmware.Enums;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;

public class FirmwareUpdateViewModel : BaseViewModelWithServices, IDisposable
{
    public const string FIRMWARE_UPDATE_SUPPORT_URL = "https://support.example/contactus";

    private readonly IFirmwarePrinterManager _firmwarePrinterManager;
    private readonly IPrinterInfo _printerInfo;
    private readonly IPrinterCommunication _printerCommunication;
    private ViewState _state;
    private BaseViewModel _currentStateViewModel;
    private CancellationTokenSource _readyToInstallCancellationTokenSource;

    public FirmwareUpdateViewModel(IPrinter printer)
    {
        _printerCommunication = printer.PrinterCommunication;
        _firmwarePrinterManager = printer.PrinterCommunication is ISupportFirmwareManagement firmwareSupportedPrinter
            ? firmwareSupportedPrinter.GetFirmwarePrinterManager()
            : null;

        if (_firmwarePrinterManager != null)
        {
            _firmwarePrinterManager.HasFirmwareUpdateChanged += OnHasFirmwareUpdateChanged;
            _firmwarePrinterManager.HasFirmwareProblemChanged += OnHasFirmwareProblemChanged;
        }

        _printerInfo = printer.PrinterCommunication as IPrinterInfo;
        if (_printerInfo != null)
        {
            _printerInfo.IsConnectedChanged += OnPrinterConnectionChanged;
        }
        // Runs after the subscriptions, so the starting state reflects flags as they are now and
        // later flag changes are at least announced through IsApplicable.
        SetCurrentState();
    }

    public event EventHandler InstallStarted;
    public event EventHandler InstallFinished;

    private void SetCurrentState()
    {
        // A firmware problem is checked first, so it wins even when the printer is disconnected or
        // no update is flagged.
        if (_firmwarePrinterManager?.HasFirmwareProblem ?? false)
        {
            State = ViewState.HasFirmwareProblem;
            return;
        }

        if (_firmwarePrinterManager is null || _printerInfo is null ||
            _firmwarePrinterManager.HasFirmwareUpdate == false || _printerInfo.IsConnected == false)
        {
            State = ViewState.NotApplicable;
            return;
        }

        // If firmware is already present, State is left unchanged and the monitor's first poll
        // chooses ReadyToInstall or InstallationBlocked.
        if (_firmwarePrinterManager.HasFirmware)
        {
            StartReadyToInstallMonitor();
        }
        else
        {
            State = ViewState.HasUpdate;
        }
    }

    private ViewState State
    {
        get => _state;
        set
        {
            // An equal value normally does nothing, but _state starts at NotApplicable (the enum
            // default), so the first assignment of NotApplicable would build no child without this
            // check. The early return also stops repeated polls that assign the same state from
            // rebuilding the child.
            if (_state == value)
            {
                if (CurrentStateViewModel == null)
                {
                    UpdateInternalStates();
                }
                return;
            }

            _state = value;
            UpdateInternalStates();
        }
    }

    private void UpdateInternalStates()
    {
        // Each case replaces the child screen, and the CurrentStateViewModel setter disposes the
        // one it replaces.
        switch (State)
        {
            case ViewState.NotApplicable:
                CurrentStateViewModel = new FirmwareUpdateNotApplicableViewModel();
                break;

            case ViewState.HasFirmwareProblem:
                CurrentStateViewModel = new FirmwareUpdateHasFirmwareProblemViewModel(_firmwarePrinterManager, () =>
                {
                    // Recovering from a firmware problem skips the download when firmware is
                    // already on hand.
                    State = _firmwarePrinterManager.HasFirmware
                        ? ViewState.Installing : ViewState.Downloading;
                });
                break;

            case ViewState.HasUpdate:
                CurrentStateViewModel =
                    new FirmwareUpdateHasUpdateViewModel(_firmwarePrinterManager, () => State = ViewState.Downloading);
                break;

            case ViewState.Downloading:
                // After a successful download, a printer with a firmware problem goes straight to
                // installing without a blocker check, while any other printer starts the blocker
                // polling.
                CurrentStateViewModel = new FirmwareUpdateDownloadingViewModel(_firmwarePrinterManager, () =>
                {
                    if (_firmwarePrinterManager.HasFirmwareProblem)
                    {
                        State = ViewState.Installing;
                    }
                    else
                    {
                        StartReadyToInstallMonitor();
                    }
                }, () => State = ViewState.DownloadFailed);
                break;

            case ViewState.DownloadFailed:
                CurrentStateViewModel =
                    new FirmwareUpdateDownloadFailedViewModel(_firmwarePrinterManager, () => State = ViewState.Downloading);
                break;

            case ViewState.InstallationBlocked:
                CurrentStateViewModel = new FirmwareUpdateInstallationBlockedViewModel(_firmwarePrinterManager);
                break;

            case ViewState.ReadyToInstall:
                CurrentStateViewModel =
                    new FirmwareUpdateReadyToInstallViewModel(_firmwarePrinterManager, () => State = ViewState.Installing);
                break;

            case ViewState.Installing:
                // Polling is stopped first so that a late poll cannot move State back to
                // ReadyToInstall or InstallationBlocked during the install.
                StopReadyToInstallMonitor();
                InstallStarted?.Invoke(this, EventArgs.Empty);
                CurrentStateViewModel = new FirmwareUpdateInstallingViewModel(_firmwarePrinterManager, () =>
                {
                    InstallFinished?.Invoke(this, EventArgs.Empty);
                    // After success, the firmware service is asked to re-check this printer's
                    // updates before the success screen appears.
                    ServiceLocator.Instance.CreateServiceFromInterface<IFirmwareService>().Value.CheckPrinterUpdates(_printerCommunication);
                    State = ViewState.InstallSuccess;
                }, () =>
                {
                    InstallFinished?.Invoke(this, EventArgs.Empty);
                    State = ViewState.InstallFailed;
                });
                break;

            case ViewState.InstallFailed:
                CurrentStateViewModel =
                    new FirmwareUpdateInstallFailedViewModel(_firmwarePrinterManager, () => State = ViewState.Installing);
                break;

            case ViewState.InstallSuccess:
                CurrentStateViewModel = new FirmwareUpdateInstallSuccessViewModel(_firmwarePrinterManager);
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        // IsApplicable depends on State, so it is re-announced after every rebuild.
        OnPropertyChanged(nameof(IsApplicable));
    }

    public BaseViewModel CurrentStateViewModel
    {
        get => _currentStateViewModel;
        private set
        {
            // The outgoing child is disposed only if it implements IDisposable, and listeners are
            // notified only on a real change.
            if (Equals(value, _currentStateViewModel))
            {
                return;
            }
            (_currentStateViewModel as IDisposable)?.Dispose();
            _currentStateViewModel = value;
            OnPropertyChanged();
        }
    }

    public bool IsApplicable
    {
        get
        {
            // Installing and its two outcomes always count as applicable, whatever the connection
            // or update flags say, so the screen stays visible if the printer drops off
            // mid-install.
            if (State == ViewState.Installing || State == ViewState.InstallSuccess || State == ViewState.InstallFailed)
            {
                return true;
            }

            if (State == ViewState.NotApplicable)
            {
                return false;
            }

            // Otherwise the printer must have an update or a problem and must be connected, with a
            // missing manager or connection info counting as false.
            return ((_firmwarePrinterManager?.HasFirmwareUpdate ?? false) || (_firmwarePrinterManager?.HasFirmwareProblem ?? false)) && (_printerInfo?.IsConnected ?? false);
        }
    }

    /// <summary>
    /// The event handlers only re-raise IsApplicable and leave State unchanged.
    /// </summary>
    private void OnHasFirmwareUpdateChanged(object sender, bool e)
    {
        OnPropertyChanged(nameof(IsApplicable));
    }

    private void OnHasFirmwareProblemChanged(object sender, bool e)
    {
        OnPropertyChanged(nameof(IsApplicable));
    }

    private void OnPrinterConnectionChanged(object sender, bool e)
    {
        OnPropertyChanged(nameof(IsApplicable));
    }

    /// <summary>
    /// Cancels any earlier polling source before creating a new one, then starts the loop on the
    /// thread pool without awaiting it.
    /// </summary>
    private async void StartReadyToInstallMonitor()
    {
        if (_readyToInstallCancellationTokenSource != null)
        {
            await _readyToInstallCancellationTokenSource.CancelAsync();
        }

        _readyToInstallCancellationTokenSource = new CancellationTokenSource();
        _ = Task.Run(() => ReadyToInstallMonitor(_readyToInstallCancellationTokenSource.Token));
    }

    private void StopReadyToInstallMonitor()
    {
        _readyToInstallCancellationTokenSource?.Cancel();
        _readyToInstallCancellationTokenSource?.Dispose();
        _readyToInstallCancellationTokenSource = null;
    }

    private async Task ReadyToInstallMonitor(CancellationToken token)
    {
        try
        {
            do
            {
                // Cancellation is checked before each query and again after the awaited query, so
                // a result that arrives after polling stops cannot change State.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    var result = await _firmwarePrinterManager.GetInstallBlockers();
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // A battery-level blocker still counts as ready to install.
                    if (result == FirmwareInstallBlocker.None || result == FirmwareInstallBlocker.BatteryLevel)
                    {
                        State = ViewState.ReadyToInstall;
                    }
                    else
                    {
                        State = ViewState.InstallationBlocked;
                        // Because an unchanged state keeps the same child, each poll passes its
                        // latest blocker to the existing blocked screen.
                        if (CurrentStateViewModel is FirmwareUpdateInstallationBlockedViewModel installationBlockedViewModel)
                        {
                            installationBlockedViewModel.DisplayError(result);
                        }
                    }
                }
                catch (DYMOPrinterException e)
                {
                    // A printer exception is logged and polling continues with the next cycle.
                    DYMOLog.Error(e);
                }

                // When the token is cancelled during the delay, an OperationCanceledException is
                // thrown and ends the loop quietly.
                await Task.Delay(TimeSpan.FromMilliseconds(500), token);

            } while (!token.IsCancellationRequested);
        }
        catch (OperationCanceledException)
        {
            // we are fine with an OperationCanceledException, we just stop the readyToInstall monitor.
        }
        catch (Exception e)
        {
            // Any other exception is logged and ends polling.
            DYMOLog.Error(e);
        }
    }

    public void Dispose()
    {
        // Stops polling and unhooks every event subscribed in the constructor.
        _readyToInstallCancellationTokenSource?.Cancel();
        _readyToInstallCancellationTokenSource?.Dispose();
        _readyToInstallCancellationTokenSource = null;
        if (_firmwarePrinterManager is not null)
        {
            _firmwarePrinterManager.HasFirmwareUpdateChanged -= OnHasFirmwareUpdateChanged;
            _firmwarePrinterManager.HasFirmwareProblemChanged -= OnHasFirmwareProblemChanged;
        }

        if (_printerInfo is not null)
        {
            _printerInfo.IsConnectedChanged -= OnPrinterConnectionChanged;
        }

        GC.SuppressFinalize(this);
    }

    private enum ViewState
    {
        /// <summary>
        /// Being the first member, NotApplicable is the value _state holds before any assignment.
        /// </summary>
        NotApplicable,
        HasFirmwareProblem,
        HasUpdate,
        Downloading,
        DownloadFailed,
        InstallationBlocked,
        ReadyToInstall,
        Installing,
        InstallFailed,
        InstallSuccess,
    }
}
