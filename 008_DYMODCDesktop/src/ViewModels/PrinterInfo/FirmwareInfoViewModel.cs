/*
 * Drives a printer's firmware notice: whether an update is available, whether the firmware has a
 * problem, and a command that opens the printer status dialog. Both flags read the firmware
 * manager and the connection state on every access. The three event handlers only announce which
 * flags may have changed. The user-interaction service is resolved lazily on first command use,
 * and Dispose detaches the manager and connection handlers.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Services.UserInteraction;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class FirmwareInfoViewModel : BaseViewModel, IDisposable
    {
        #region Variables
        private readonly IFirmwarePrinterManager? _firmwarePrinterManager;
        private readonly IPrinterInfo? _printerInfo;
        /// <summary>
        /// Used only to build the status dialog; it may be null.
        /// </summary>
        private readonly IPrinter? _printer;
        private IDesktopUserInteractionService _userInteractionService;
        private DelegateCommand? _updatePrinterFirmwareCommand;

        #endregion //Variables
        #region Constructors

        internal FirmwareInfoViewModel(IFirmwarePrinterManager? firmwarePrinterManager, IPrinterInfo? printerInfo, IPrinter? printer)
        {
            _firmwarePrinterManager = firmwarePrinterManager;

            if (_firmwarePrinterManager != null)
            {
                _firmwarePrinterManager.HasFirmwareUpdateChanged += OnHasFirmwareUpdateChanged;
                _firmwarePrinterManager.HasFirmwareProblemChanged += OnHasFirmwareProblemChanged;
            }

            _printerInfo = printerInfo;

            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged += OnPrinterConnectionChanged;

            _printer = printer;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// True when either notice applies.
        /// </summary>
        public bool HasFirmwareInfo => HasFirmwareUpdate || HasFirmwareProblem;

        /// <summary>
        /// A firmware problem hides the update notice, so at most one of the two flags is true, and
        /// both need a connected printer. For example, update and problem both reported while
        /// connected gives false here and true for HasFirmwareProblem.
        /// </summary>
        public bool HasFirmwareUpdate => _firmwarePrinterManager?.HasFirmwareUpdate == true && _firmwarePrinterManager?.HasFirmwareProblem != true && _printerInfo?.IsConnected == true;

        public bool HasFirmwareProblem => _firmwarePrinterManager?.HasFirmwareProblem == true && _printerInfo?.IsConnected == true;

        #endregion //Properties

        #region Private
        private void OnHasFirmwareUpdateChanged(object? sender, bool e)
        {
            OnPropertyChanged(nameof(HasFirmwareUpdate));
            OnPropertyChanged(nameof(HasFirmwareInfo));
        }
        /// <summary>
        /// HasFirmwareUpdate is also refreshed because it excludes the problem case.
        /// </summary>
        private void OnHasFirmwareProblemChanged(object? sender, bool e)
        {
            OnPropertyChanged(nameof(HasFirmwareProblem));
            OnPropertyChanged(nameof(HasFirmwareUpdate));
            OnPropertyChanged(nameof(HasFirmwareInfo));
        }
        /// <summary>
        /// All three flags depend on the connection.
        /// </summary>
        private void OnPrinterConnectionChanged(object? sender, bool e)
        {
            OnPropertyChanged(nameof(HasFirmwareUpdate));
            OnPropertyChanged(nameof(HasFirmwareProblem));
            OnPropertyChanged(nameof(HasFirmwareInfo));
        }

        /// <summary>
        /// Resolved from the service locator on first access and then cached.
        /// </summary>
        private IDesktopUserInteractionService UserInteractionService => _userInteractionService ??= ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;

        public ICommand UpdatePrinterFirmwareCommand => _updatePrinterFirmwareCommand ??= new DelegateCommand(OnPrinterStatus);

        /// <summary>
        /// Opens a new status dialog for the stored printer on every invocation; the two true flags
        /// are passed straight to ShowDialogWindow.
        /// </summary>
        private void OnPrinterStatus()
        {
            PrinterStatusViewModel printerStatusViewModel = new PrinterStatusViewModel(_printer);
            UserInteractionService.ShowDialogWindow(printerStatusViewModel, true, true);
        }
        #endregion //Private

        #region IDisposable 

        public void Dispose()
        {
            if (_firmwarePrinterManager != null)
            {
                _firmwarePrinterManager.HasFirmwareUpdateChanged -= OnHasFirmwareUpdateChanged;
                _firmwarePrinterManager.HasFirmwareProblemChanged -= OnHasFirmwareProblemChanged;
            }
            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged -= OnPrinterConnectionChanged;

            GC.SuppressFinalize(this);
        }

        #endregion //IDisposable 
    }
}
