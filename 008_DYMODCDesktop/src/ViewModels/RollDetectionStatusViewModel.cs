/*
 * A status view model for printers whose communication object implements IRollStatus. It wraps
 * that object in a RollStatusRootViewModel and derives panel visibility and label text from the
 * RollStatusViewModel the root creates. It also takes a SKU from the app-wide
 * ConsumableInPrinterChangedEvent. The derived properties have no backing fields. A roll-status
 * change, a connection change or a consumable change re-raises notifications for all of them
 * through one helper. Dispose detaches the handlers and disposes the root view model, and the
 * finalizer calls Dispose.
 */
using System;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("RollDetectionStatus", "RollDetectionStatus")]
    public class RollDetectionStatusViewModel : BaseViewModelWithServices, IDisposable
    {
        #region constructor and destructors
        public RollDetectionStatusViewModel(IPrinter printer)
        {
            // This precondition is checked before the root view model is built from the same
            // communication object.
            if (!(printer.PrinterCommunication is IRollStatus))
            {
                throw new ArgumentException("Printer is not a roll detection printer.");
            }

            RollStatusRootVM = new RollStatusRootViewModel(printer.PrinterCommunication);
            // Every derived property below reads from this child view model, so it must exist
            // before any binding or event handler runs.
            RollStatusVM = RollStatusRootVM.NewVM();
            
            // Subscribing comes last because the handlers read RollStatusRootVM and RollStatusVM.
            SubscribeToEvents();
        }

        private void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
            SkuNumber = args.SkuNumber;

            // The SkuNumber setter already notifies when the SKU changes. This explicit call also
            // refreshes the bindings when the same SKU is reported again.
            RaiseOnPropertyChangedEventOfThisViewModel();
        }

        private void OnConnectedChanged(object sender, EventArgs args)
        {
            RaiseOnPropertyChangedEventOfThisViewModel();
        }

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            RaiseOnPropertyChangedEventOfThisViewModel();
        }

        /// <summary>
        /// The computed properties are evaluated on read. These notifications are what make bound
        /// views re-read them, so any new derived property must be added here.
        /// </summary>
        private void RaiseOnPropertyChangedEventOfThisViewModel()
        {
            OnPropertyChanged(nameof(ShowMainPanel));
            OnPropertyChanged(nameof(ShowRollInfoPanelConsumableValid));
            OnPropertyChanged(nameof(ShowLongNameLabel));
            OnPropertyChanged(nameof(IsNullCurrentConsumable));
            OnPropertyChanged(nameof(LongNameLabelTextValue));
            OnPropertyChanged(nameof(DisplayNameWrapper));
            OnPropertyChanged(nameof(RollStatusRootVM));
            OnPropertyChanged(nameof(RollStatusVM));
        }
        #endregion

        #region Properties for Binding
        public RollStatusRootViewModel RollStatusRootVM { get; set; }
        public RollStatusViewModel RollStatusVM { get; set; }

        readonly LabelInfoDisplayNameWrapper _displayNameWrapper = new LabelInfoDisplayNameWrapper();
        public LabelInfoDisplayNameWrapper DisplayNameWrapper
        {
            get
            {
                // The same wrapper instance is always returned. LabelInfo is reassigned only when
                // the wrapper is empty or no longer Equals the current consumable.
                if (_displayNameWrapper.LabelInfo == null || !_displayNameWrapper.LabelInfo.Equals(RollStatusVM.CurrentConsumable))
                {
                    _displayNameWrapper.LabelInfo = RollStatusVM.CurrentConsumable;
                }
                return _displayNameWrapper;
            }
        }

        private string _skuNumber;
        public string SkuNumber
        {
            get => _skuNumber;
            set
            {
                // Notifications are raised only when SetField reports a change.
                if (!SetField(ref _skuNumber, value)) { return; }
                RaiseOnPropertyChangedEventOfThisViewModel();
            }
        }

        private bool PrinterIsConnected => RollStatusVM.IsConnected;

        public bool IsNullCurrentConsumable => RollStatusVM.CurrentConsumable is null;

        /// <summary>
        /// The main panel needs a connection and a roll validity of Valid or NotInRange. Any other
        /// validity hides it.
        /// </summary>
        public bool ShowMainPanel => PrinterIsConnected && (RollStatusVM.RollValidity == ERollValidity.Valid || RollStatusVM.RollValidity == ERollValidity.NotInRange);

        /// <summary>
        /// This is a fallback when no consumable object is known. Example: connected,
        /// CurrentConsumable null, validity NotInRange and SkuNumber "123" gives true. The same
        /// state with an empty SKU gives false.
        /// </summary>
        public bool ShowRollInfoPanelConsumableValid => PrinterIsConnected && IsNullCurrentConsumable && RollStatusVM.RollValidity == ERollValidity.NotInRange && !string.IsNullOrEmpty(SkuNumber);

        public bool ShowLongNameLabel => !IsNullCurrentConsumable || ShowRollInfoPanelConsumableValid;

        public string LongNameLabelTextValue
        {
            get
            {
                if (!IsNullCurrentConsumable)
                {
                    // The pattern re-reads CurrentConsumable and binds it to a non-null local
                    // before LongName is used.
                    if (RollStatusVM.CurrentConsumable is { } consumableInPrinter)
                    {
                        return consumableInPrinter.LongName;
                    }
                }

                if (IsNullCurrentConsumable && !string.IsNullOrEmpty(SkuNumber))
                {
                    // Example: SkuNumber "123" produces "123 " followed by the localized Detected
                    // text.
                    return SkuNumber + " " + PrinterStatusLoc.Detected;
                }

                // Empty when there is neither a consumable nor a SKU. ShowLongNameLabel is false
                // in that state.
                return string.Empty;
            }
        }

        #region DownloadLabelTemplateCommand Command
        /// <summary>
        /// Command to download the label template for a consumable
        /// </summary>
        private DelegateCommand _downloadLabelTemplateCommand = null;

        /// <summary>
        /// Gets the command to download the label template for a consumable
        /// </summary>
        public ICommand DownloadLabelTemplateCommand
        {
            get
            {
                return _downloadLabelTemplateCommand ?? (_downloadLabelTemplateCommand = new DelegateCommand(OnDownloadLabelTemplate));
            }
        }

        /// <summary>
        /// Download the label template for a consumable
        /// </summary>
        async private void OnDownloadLabelTemplate()
        {
            // The active window is closed before the dialog opens. The dialog receives a
            // single-item list holding the current SKU.
            UserInteractionService.CloseActiveWindow(false);
            await RollStatusDialogHelper.ShowCustomConsumablesLabelDialog(new System.Collections.Generic.List<string> { SkuNumber });
        }
        #endregion

        #endregion

        #region Events and event handling
        private void SubscribeToEvents()
        {
            RollStatusRootVM.RollStatusChanged += OnRollStatusChanged;
            RollStatusRootVM.ConnectedChanged += OnConnectedChanged;

            // The ticket guards only the event-service subscription against a second registration.
            // The two root view model handlers above are added on every call.
            if (_consumableInPrinterChangedTicket != null)
            {
                return;
            }
            // The handler requests UI-thread delivery because it raises property-change
            // notifications for bound views.
            _consumableInPrinterChangedTicket = EventService
            .GetEvent<ConsumableInPrinterChangedEvent>()
            .Subscribe(OnConsumableInPrinterChanged, DYMO.CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.UIThread);
        }

        private void UnSubscribeToEvents()
        {
            RollStatusRootVM.RollStatusChanged -= OnRollStatusChanged;
            RollStatusRootVM.ConnectedChanged -= OnConnectedChanged;

            if (_consumableInPrinterChangedTicket is null)
            {
                return;
            }
            EventService
                .GetEvent<ConsumableInPrinterChangedEvent>()
                .Unsubscribe(_consumableInPrinterChangedTicket);
            // Clearing the ticket makes any later call skip the event-service unsubscribe.
            _consumableInPrinterChangedTicket = null;
        }
        #endregion

        #region IDisposable members
        public void Dispose()
        {
            UnSubscribeToEvents();
            RollStatusRootVM.Dispose();
            // Once Dispose has run explicitly, the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The finalizer calls the same Dispose only when Dispose was not called explicitly.
        /// </summary>
        ~RollDetectionStatusViewModel()
        {
            // Runs the same cleanup as an explicit Dispose.
            Dispose();
        }

        /// <summary>
        /// An opaque ticket returned by Subscribe. A non-null value means the consumable event is
        /// subscribed, and the ticket is required to unsubscribe.
        /// </summary>
        private object _consumableInPrinterChangedTicket;
        #endregion

    }
}
