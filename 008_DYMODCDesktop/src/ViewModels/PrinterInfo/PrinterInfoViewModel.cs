/*
 * Presents one printer in the info panel. The constructor checks which interfaces the printer's
 * communication object implements and builds child view models for battery, connection, rolls,
 * errors and firmware. A twin-roll status capability decides whether a two-bay or a single-roll
 * view model is built, so exactly one of RollInfoVM and TwinRollInfoVM is non-null. It listens to
 * the roll-status event and to an app event about using both rolls, and re-raises change
 * notifications for the icon and the both-rolls state. Dispose releases the children and both
 * subscriptions.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Linq;
using System.Windows.Input;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class PrinterInfoViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Used without a null check in the constructor, so the printer passed in must not be null.
        /// </summary>
        private readonly IPrinter _printer;

        private IDYMOEventService _eventService;
        private IDesktopPreferenceService _desktopPreferenceService;
        private IPrinterService _printerService;
        private ITwinTurboHelper _twinTurboHelper;

        #region Subscriber Tickets

        /// <summary>
        /// Token returned by the event service. Non-null means subscribed; Dispose unsubscribes
        /// with it and then clears it.
        /// </summary>
        private object TwinTurboUseBothRollsSelectionTicket { get; set; }

        #endregion

        #region Services

        /// <summary>
        /// Unlike the other service properties, this one resolves again from the locator on every
        /// access and overwrites the field, so nothing is cached.
        /// </summary>
        private IDYMOEventService EventService => _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        /// <summary>
        /// Resolved on first access and then cached in the field.
        /// </summary>
        private IDesktopPreferenceService DesktopPreferenceService => _desktopPreferenceService
                                                                            ?? (_desktopPreferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value);

        private IPrinterService PrinterService => _printerService
                                                      ?? (_printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value);

        /// <summary>
        /// Built with CreateTypeFromInterface rather than read from a service's Value, and cached
        /// after the first access.
        /// </summary>
        private ITwinTurboHelper TwinTurboHelper => _twinTurboHelper
                                                    ?? (_twinTurboHelper = ServiceLocator.Instance.CreateTypeFromInterface<ITwinTurboHelper>());

        #endregion

        public PrinterInfoViewModel(IPrinter printer)
        {
            _printer = printer;

            // ci is null when the communication object lacks IPrinterInfo; the children receive it
            // as is.
            var ci = _printer.PrinterCommunication as IPrinterInfo;
            BatteryInfo = new BatteryInfoViewModel(_printer.PrinterCommunication as IBattery, _printer.IsBatteryAvailable, ci);
            // The connection type comes only from the decorator of a
            // BaseLegacyPrinterCommunication; for any other communication class it is null.
            ConnectionInfo = new ConnectionInfoViewModel(ci,
                                                         _printer.PrinterCommunication is IPrint,
                                                         (printer.PrinterCommunication as BaseLegacyPrinterCommunication)?.PrinterCommunicationDecorator as IPrinterConnectionType,
                                                         _printer.DriverName,
                                                         _printer.Name);

            IsTwoBayAvailable = _printer.PrinterCommunication is ITwinRollStatus;

            if (IsTwoBayAvailable)
            {
                TwinRollInfoVM = new TwinRollInfoViewModel(_printer); 
            }
            else
            {
                RollInfoVM = new RollInfoViewModel(_printer); 
            }

            ErrorInfo = new ErrorInfoViewModel(_printer.PrinterCommunication as IPrinterError);
            // The firmware manager is null when the communication object does not support firmware
            // management.
            FirmwareInfo = new FirmwareInfoViewModel((_printer.PrinterCommunication as ISupportFirmwareManagement)?.GetFirmwarePrinterManager(), ci, _printer);

            var rollStatus = _printer.PrinterCommunication as IRollStatus;
            if (rollStatus != null)
            {
                // Must be matched by the removal in Dispose, or the communication object keeps
                // this view model referenced.
                rollStatus.RollStatusChanged += OnRollStatusChanged;
            }

            // A new instance always starts with a null ticket. The returned ticket is kept so
            // Dispose can unsubscribe.
            if (TwinTurboUseBothRollsSelectionTicket == null)
            {
                TwinTurboUseBothRollsSelectionTicket = EventService.GetEvent<TwinTurboUseBothRollsSelectionEvent>()
                                                                   .Subscribe(OnTwinTurboUseBothRollsSelectionChanged, EDYMOEventType.Weak);
            }
        }

        public IPrinter Printer => _printer;

        /// <summary>
        /// Always passes combineTwin false, so a 450 Twin Turbo shows its left or right icon here,
        /// never the combined one.
        /// </summary>
        public PrinterIcon PrinterIcon => PrinterIconHelper.GetIcon(_printer, false);

        public string Name => _printer.Name;

        public BatteryInfoViewModel BatteryInfo { get; }

        public ConnectionInfoViewModel ConnectionInfo { get; }

        public RollInfoViewModel RollInfoVM { get; }
        public TwinRollInfoViewModel TwinRollInfoVM { get; }

        public ErrorInfoViewModel ErrorInfo { get; }

        public FirmwareInfoViewModel FirmwareInfo { get; }

        public bool IsTwoBayAvailable { get; }

        /// <summary>
        /// Relies on exactly one of the two roll view models being set. For two-bay printers it
        /// returns the right bay when that bay is selected, otherwise the left bay.
        /// </summary>
        public RollInfoViewModel CurrentRollInfoVM
        {
            get
            {
                if (RollInfoVM != null)
                    return RollInfoVM;

                if (TwinRollInfoVM.IsRightRollSelected)
                {
                    return TwinRollInfoVM.RollInfoRightVM;
                }

                return TwinRollInfoVM.RollInfoLeftVM;
            }
        }

        /// <summary>
        /// Read from preferences on each access, matched by printer Name.
        /// </summary>
        private bool UseBothRolls => DesktopPreferenceService.BothRollPrinters.Contains(_printer.Name);

        /// <summary>
        /// For printers without twin roll status, the helper receives null as the status.
        /// </summary>
        public bool UseBothRollsHasError => TwinTurboHelper.UseBothRollsHasError(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls);

        public string UseBothRollsErrorMessage => TwinTurboHelper.UseBothRollsErrorMessage(_printer?.PrinterCommunication as ITwinRollStatus, UseBothRolls, PrinterStatusLoc.SideIsEmpty, PrinterStatusLoc.BothSidesDoNotMatch);

        /// <summary>
        /// The == true comparisons make a null child count as false.
        /// </summary>
        public bool IsUnknownConsumable => RollInfoVM?.IsUnknownConsumable == true || TwinRollInfoVM?.IsUnknownConsumable == true;

        public ICommand PrinterInfoSelectionCommand
        {
            get
            {
                return _printerInfoSelectionCommand ?? (_printerInfoSelectionCommand = new DelegateCommand(OnPrinterInfoSelection));
            }
        }

        public void OnPrinterInfoSelection()
        {
            EventService.GetEvent<TwinTurboBaySelectionEvent>().Publish(new TwinTurboBaySelectionEventArgs(this.Printer, false));
        }

        #region Subscriber Handlers

        /// <summary>
        /// The bool payload is not used; the notified properties re-read the preference themselves.
        /// Single-roll printers ignore the event.
        /// </summary>
        private void OnTwinTurboUseBothRollsSelectionChanged(bool param)
        {
            if (!(this.Printer.PrinterCommunication is ITwinRollStatus))
                return;

            UseBothRollsPropertyChanged();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A twin-turbo icon depends on roll selection, so the icon is re-notified together with
        /// the both-rolls properties on every roll-status change.
        /// </summary>
        private void OnRollStatusChanged(object sender, System.EventArgs e)
        {
            this.OnPropertyChanged(nameof(PrinterIcon));
            UseBothRollsPropertyChanged();
        }

        #endregion

        #region Helper Methods

        private void UseBothRollsPropertyChanged()
        {
            this.OnPropertyChanged(nameof(UseBothRolls));
            this.OnPropertyChanged(nameof(UseBothRollsHasError));
            this.OnPropertyChanged(nameof(UseBothRollsErrorMessage));
            this.OnPropertyChanged(nameof(IsUnknownConsumable));
        }

        #endregion

        /// <summary>
        /// Interfaces cannot overload ==, so this is reference equality with the wrapped printer.
        /// </summary>
        public bool IsSameWith(IPrinter printer)
        {
            return _printer == printer;
        }

        /// <summary>
        /// Children are disposed first, then both subscriptions are detached. The event service is
        /// resolved again here because its property does not cache.
        /// </summary>
        public void Dispose()
        {
            BatteryInfo?.Dispose();
            ConnectionInfo?.Dispose();
            RollInfoVM?.Dispose();
            TwinRollInfoVM?.Dispose();
            ErrorInfo?.Dispose();
            FirmwareInfo?.Dispose();

            var rollStatus = _printer.PrinterCommunication as IRollStatus;
            if (rollStatus != null)
            {
                rollStatus.RollStatusChanged -= OnRollStatusChanged;
            }

            if(TwinTurboUseBothRollsSelectionTicket != null)
            {
                EventService.GetEvent<TwinTurboUseBothRollsSelectionEvent>().Unsubscribe(TwinTurboUseBothRollsSelectionTicket);
                TwinTurboUseBothRollsSelectionTicket = null;
            }
        }

        private DelegateCommand _printerInfoSelectionCommand;
    }
}
