/*
 * A status view model for the two Twin Turbo LabelWriter drivers. It tracks the connection state
 * and the printer error list through events on the communication object. It persists the "use both
 * rolls" choice per printer name in DesktopPreferenceService and leaves the roll-mismatch and
 * empty-side checks to ITwinTurboHelper. A roll-status change, a right-roll selection change in
 * TwinRollInfoVM, or a UseBothRolls change re-raises the computed properties through
 * PropertyChangedForUpdateUI. Dispose detaches the printer handlers and disposes TwinRollInfoVM.
 */
using System;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("TwinTurboStatus", "TwinTurboStatus")]
    public class TwinTurboStatusViewModel : BaseViewModelWithServices, IDisposable
    {
        private readonly IPrinter _printer;

        private ITwinTurboHelper _twinTurboHelper;
        /// <summary>
        /// Resolved from the service locator on first use and cached after that.
        /// </summary>
        private ITwinTurboHelper TwinTurboHelper => _twinTurboHelper ?? (_twinTurboHelper = ServiceLocator.Instance.CreateTypeFromInterface<ITwinTurboHelper>());
        
        #region UseBothRolls
        public bool UseBothRolls
        {
            get { return _useBothRolls; }
            set
            {
                // All side effects run only when SetField reports a change.
                if (SetField(ref _useBothRolls, value))
                {
                    if (value)
                    {
                        // The preference list is keyed by printer name.
                        DesktopPreferenceService.AddBothRollPrinter(_printer.Name);
                    }
                    else
                    {
                        DesktopPreferenceService.RemoveBothRollPrinter(_printer.Name);
                    }
                    // The roll-info view model is told about auto-selection before the UI
                    // notifications, so its state is current when the bindings re-read.
                    TwinRollInfoVM.SetAutoSelection(value);
                    DesktopPreferenceService.LastUsedPrinter = _printer;
                    PropertyChangedForUpdateUI();
                    // The new value is published app-wide after the preferences and UI have been
                    // updated.
                    EventService.GetEvent<TwinTurboUseBothRollsSelectionEvent>().Publish(UseBothRolls);
                }
            }
        }
        /// <summary>
        /// Computed by the helper on each read. The cast passes null when the communication object
        /// does not implement ITwinRollStatus.
        /// </summary>
        public bool BothRollHasDifferentSku => TwinTurboHelper.BothRollHasDifferentSku(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls);
        public string BothRollHasDifferentSkuMessage => TwinTurboHelper.BothRollHasDifferentSkuMessage(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls, PrinterStatusLoc.BothSidesDoNotMatch);

        public bool UseBothRollsHasError => TwinTurboHelper.UseBothRollsHasError(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls);
        public string UseBothRollsErrorMessage => TwinTurboHelper.UseBothRollsErrorMessage(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls, PrinterStatusLoc.SideIsEmpty, PrinterStatusLoc.BothSidesDoNotMatch);

        private ITwinRollStatus TwinRollStatus => _printer?.PrinterCommunication as ITwinRollStatus;

        /// <summary>
        /// The left and right flags are true only while the SKUs differ, and then only for the bay
        /// reported as active.
        /// </summary>
        public bool UseBothRollsHasErrorOnLeft => BothRollHasDifferentSku && TwinRollStatus.ActiveBay == EActiveBay.Left;
        public bool UseBothRollsHasErrorOnRight => BothRollHasDifferentSku && TwinRollStatus.ActiveBay == EActiveBay.Right;
        private bool _useBothRolls;
        #endregion

        #region HasPrinterErrors
        public bool HasPrinterErrors
        {
            get => _hasPrinterErrors;
            set => SetField(ref _hasPrinterErrors, value);
        }
        private bool _hasPrinterErrors;
        #endregion

        #region PrinterErrors
        public string[] PrinterErrors
        {
            // Returns null while disconnected, so no errors are shown. The stored array is kept,
            // so reconnecting shows it again because the IsConnected setter raises the
            // PrinterErrors notification.
            get => IsConnected ? _printerErrors : null;
            set
            {
                if(SetField(ref _printerErrors, value))
                {
                    // The nullable comparison gives false for null and for an empty array. One or
                    // more errors give true.
                    HasPrinterErrors = value?.Length > 0;
                }
            }
        }
        private string[] _printerErrors;
        #endregion

        #region IsConnected
        /// <summary>
        /// This is private, so bindings see connection changes only through the PrinterErrors
        /// notification.
        /// </summary>
        private bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (SetField(ref _isConnected, value))
                {
                    OnPropertyChanged(nameof(PrinterErrors));
                }
            }
        }

        private bool _isConnected;
        #endregion

        #region TwinRollInfoVM
        public TwinRollInfoViewModel TwinRollInfoVM { get; }
        #endregion

        #region Helpers
        private void PropertyChangedForUpdateUI()
        {
            OnPropertyChanged(nameof(PrinterErrors));
            OnPropertyChanged(nameof(UseBothRollsErrorMessage));
            OnPropertyChanged(nameof(UseBothRollsHasError));
            OnPropertyChanged(nameof(BothRollHasDifferentSkuMessage));
            OnPropertyChanged(nameof(BothRollHasDifferentSku));
            OnPropertyChanged(nameof(UseBothRollsHasErrorOnLeft));
            OnPropertyChanged(nameof(UseBothRollsHasErrorOnRight));
        }
        #endregion

        #region Constructors and Destructors
        public TwinTurboStatusViewModel(IPrinter printer)
        {
            // Only these two exact driver names are accepted.
            if (printer.DriverName != "DYMO LabelWriter 450 Twin Turbo" && printer.DriverName != "DYMO LabelWriter 550 Twin Turbo")
            { 
                throw new ArgumentException("Printer is not a Twin turbo");
            }

            _printer = printer;
            if (_printer != null)
            {
                // Handlers are attached before the initial connection state is read, so a change
                // after this read still updates IsConnected.
                SubscribeEvents();
                if (_printer?.PrinterCommunication is IPrinterInfo printerInfo)
                {
                    IsConnected = printerInfo.IsConnected;
                }
            }

            // TwinRollInfoVM must exist before UseBothRolls is restored, because that setter calls
            // SetAutoSelection on it.
            TwinRollInfoVM = new TwinRollInfoViewModel(printer);
            TwinRollInfoVM.IsRightRollSelectionChanged += TwinRollInfoVM_IsRightRollSelectionChanged;

            // Restoring true runs the full setter path, including LastUsedPrinter and the event
            // publish. Restoring false matches the field default, so nothing runs when SetField
            // reports no change.
            UseBothRolls = DesktopPreferenceService.BothRollPrinters.Contains(_printer.Name);
        }
        private void TwinRollInfoVM_IsRightRollSelectionChanged(object sender, EventArgs e)
        {
            PropertyChangedForUpdateUI();
        }

        private void OnIsConnectedChanged(object sender, bool b)
        {
            // Re-reads the state from the printer instead of using the event argument. It gives
            // false if the communication object is not IPrinterInfo.
            IsConnected = _printer?.PrinterCommunication is IPrinterInfo printerInfo && printerInfo.IsConnected;
        }

        private void OnPrinterErrorsChanged(object sender, string[] e)
        {
            if (_printer?.PrinterCommunication is IPrinterError printerError)
            {
                // Takes the current Errors from the printer rather than the event argument.
                PrinterErrors = printerError.Errors;
            }
        }

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            PropertyChangedForUpdateUI();
        }

        private void SubscribeEvents()
        {
            if (_printer?.PrinterCommunication is IPrinterInfo printerInfo)
            {
                printerInfo.IsConnectedChanged += OnIsConnectedChanged;
            }
            if (_printer?.PrinterCommunication is IPrinterError printerError)
            {
                printerError.PrinterErrorsChanged += OnPrinterErrorsChanged;
            }
            if (_printer?.PrinterCommunication is IRollStatus rollStatusPrinter)
            {
                rollStatusPrinter.RollStatusChanged += OnRollStatusChanged;
            }
        }
        /// <summary>
        /// Repeats the same type checks as SubscribeEvents, so exactly the handlers that were added
        /// are removed.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (_printer?.PrinterCommunication is IPrinterInfo printerInfo)
            {
                printerInfo.IsConnectedChanged -= OnIsConnectedChanged;
            }
            if (_printer?.PrinterCommunication is IPrinterError printerError)
            {
                printerError.PrinterErrorsChanged -= OnPrinterErrorsChanged;
            }
            if (_printer?.PrinterCommunication is IRollStatus rollStatusPrinter)
            {
                rollStatusPrinter.RollStatusChanged -= OnRollStatusChanged;
            }
        }

        public void Dispose()
        {
            // There is no finalizer here, so the owner must call Dispose to detach these handlers
            // from the printer communication object.
            UnsubscribeEvents();
            TwinRollInfoVM.Dispose();
        }
        #endregion
    }
}
