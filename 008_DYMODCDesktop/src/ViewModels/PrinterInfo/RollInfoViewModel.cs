/*
 * Presents the state of one paper roll: consumable name, detected SKU, validity text, and whether
 * the roll is usable or unknown. It wraps a roll status root view model created through a virtual
 * factory, so subclasses can bind to one side of a twin-roll printer. It turns that object's
 * connection and roll-status events, plus the app-wide consumable-changed event, into
 * property-change notifications. Commands publish a bay selection or open the custom-consumables
 * dialog for SKUs derived from the detected one. Dispose detaches every handler and disposes the
 * root view model.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollInfoViewModel: BaseViewModel, IDisposable
    {
        public RollInfoViewModel(IPrinter printer)
        {
            _printer = printer;

            // This virtual call must come first, since every later step reads RollStatusRootVM. It
            // runs before any subclass constructor body.
            _rollStatusRootVM = CreateRollStatusRootViewModel(printer.PrinterCommunication);
            RollStatusRootVM.ConnectedChanged += OnConnectedChanged;
            RollStatusRootVM.RollStatusChanged += OnRollStatusChanged;
            // The root keeps this instance in its list and disposes it in its own Dispose.
            RollStatusVM = RollStatusRootVM.NewVM();

            // Dispose must unsubscribe with this ticket, or the event service keeps calling this
            // instance.
            _consumableInPrinterChangedTicket = EventService.GetEvent<ConsumableInPrinterChangedEvent>().Subscribe(OnConsumableInPrinterChanged);
        }

        private readonly IPrinter _printer;

        #region Subscriber Tickets

        private object _consumableInPrinterChangedTicket;

        #endregion

        #region Services

        private IDYMOEventService _eventService;

        private IDYMOEventService EventService => _eventService
                                                          ?? (_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);

        #endregion

        protected virtual RollStatusRootViewModel CreateRollStatusRootViewModel(IPrinterCommunication printerCommunication)
        {
            return new RollStatusRootViewModel(printerCommunication);
        }

        /// <summary>
        /// Unsupported also counts as valid here, while the root's own IsRollValid accepts only OK.
        /// Example: a connected, supported roll reporting Unsupported gives true here and false on
        /// the root.
        /// </summary>
        public bool IsRollValid => IsApplicable && (RollStatusRootVM.RollValidity == ERollValidity.OK || RollStatusRootVM.RollValidity == ERollValidity.Unsupported);

        /// <summary>
        /// With no known consumable but a SKU, it shows the SKU followed by the localized detected
        /// text. No consumable and no SKU gives an empty string.
        /// </summary>
        public string LongName
        {
            get
            {
                if (RollStatusRootVM.CurrentConsumable == null
                    && !string.IsNullOrEmpty(RollStatusRootVM.SkuNumber))
                {
                    return SkuDetected;
                }

                return RollStatusRootVM.CurrentConsumable?.LongName ?? string.Empty;
            }
        }
        public string RollStatusText => RollStatusRootVM.IsSupported ? RollStatusRootVM.RollValidity.GetDisplayName() : string.Empty;

        public string SkuDetected => $"{RollStatusRootVM.SkuNumber} {PrinterStatusLoc.Detected}";

        /// <summary>
        /// One wrapper is shared; each read of SkuDetails overwrites its LabelInfo before reading
        /// Details.
        /// </summary>
        private LabelInfoDisplayNameWrapper _displayNameWrapper = new LabelInfoDisplayNameWrapper();

        public string SkuDetails
        {
            get
            {
                _displayNameWrapper.LabelInfo = RollStatusRootVM.CurrentConsumable;
                return _displayNameWrapper.Details;
            }
        }


        private void OnConnectedChanged(object sender, System.EventArgs args)
        {
            OnPropertyChanged(nameof(IsApplicable));
            OnPropertyChanged(nameof(IsRollValid));
            OnPropertyChanged(nameof(IsUnknownConsumable));
        }

        /// <summary>
        /// SkuDetected is not notified here; only the consumable-changed event refreshes it.
        /// </summary>
        private void OnRollStatusChanged(object sender, System.EventArgs args)
        {
            OnPropertyChanged(nameof(IsRollValid));
            OnPropertyChanged(nameof(IsUnknownConsumable));
            OnPropertyChanged(nameof(RollStatusText));
            OnPropertyChanged(nameof(SkuDetails));
            OnPropertyChanged(nameof(LongName));
        }

        #region Event Handlers

        /// <summary>
        /// The args are not inspected, so every instance refreshes on any printer's consumable
        /// change.
        /// </summary>
        private void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
            OnPropertyChanged(nameof(SkuDetected));
            OnPropertyChanged(nameof(IsUnknownConsumable));
        }
        #endregion

        #region Commands

        public ICommand DownloadLabelTemplateCommand
        {
            get
            {
                return _downloadLabelTemplateCommand ?? (_downloadLabelTemplateCommand = new DelegateCommand(OnDownloadLabelTemplate));
            }
        }
        private DelegateCommand _downloadLabelTemplateCommand;

        /// <summary>
        /// Does nothing when the helper derives no SKUs from the printer and the detected SKU.
        /// </summary>
        private async void OnDownloadLabelTemplate()
        {
            var skus = RollStatusDialogHelper.GenerateSkusToDownload(_printer, RollStatusRootVM.SkuNumber);
            if (skus.Count < 1)
            {
                return;
            }

            await RollStatusDialogHelper.ShowCustomConsumablesLabelDialog(skus);
        }

        public ICommand RollInfoSelectCommand
        {
            get
            {
                return _rollInfoSelectCommand ?? (_rollInfoSelectCommand = new DelegateCommand<TwinTurboBaySelectionEventArgs>(OnRollInfoSelected));
            }
        }
        private DelegateCommand<TwinTurboBaySelectionEventArgs> _rollInfoSelectCommand;

        /// <summary>
        /// Forwards the command parameter unchanged to the app-wide bay selection event.
        /// </summary>
        public void OnRollInfoSelected(TwinTurboBaySelectionEventArgs args)
        {
            EventService.GetEvent<TwinTurboBaySelectionEvent>().Publish(args);
        }

        #endregion

        /// <summary>
        /// Detaches in reverse of the constructor's subscriptions and then disposes the root, which
        /// also disposes RollStatusVM.
        /// </summary>
        public virtual void Dispose()
        {
            RollStatusRootVM.ConnectedChanged -= OnConnectedChanged;
            RollStatusRootVM.RollStatusChanged -= OnRollStatusChanged;

            if (_consumableInPrinterChangedTicket != null)
            {
                EventService.GetEvent<ConsumableInPrinterChangedEvent>().Unsubscribe(_consumableInPrinterChangedTicket);
                _consumableInPrinterChangedTicket = null;
            }

            RollStatusRootVM.Dispose();
        }

        public bool IsApplicable => RollStatusRootVM.IsConnected && RollStatusRootVM.IsSupported;

        /// <summary>
        /// Example: a valid roll whose CurrentConsumable is null gives true. A disconnected printer
        /// gives false, because IsRollValid requires IsApplicable.
        /// </summary>
        public bool IsUnknownConsumable => IsRollValid && RollStatusRootVM.CurrentConsumable == null;

        public RollStatusRootViewModel RollStatusRootVM => _rollStatusRootVM;
        private readonly RollStatusRootViewModel _rollStatusRootVM;

        public RollStatusViewModel RollStatusVM { get; set; }
    }
}
