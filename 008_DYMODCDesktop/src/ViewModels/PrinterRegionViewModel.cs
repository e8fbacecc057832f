/*
 * Keeps the printer selection region in step with a model that owns the printer list and the
 * current printer. It mirrors that list as per-printer item view models and tracks the selection
 * in two forms: the selected item and the printer itself. Changes arrive from the model's own
 * events and from application-scope events, and each one leads to UpdatePrinterInfos, which either
 * rebuilds the list or only reselects. Picking an item sets CurrentPrinterViewModel, which pushes
 * to CurrentPrinter, which asks the model to switch asynchronously and then raises
 * CurrentPrinterChanged. Handlers and subscriptions are attached in the constructor and released
 * in Dispose, which also disposes every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using DYMO.DCDesktop.Models;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Models;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.DCDesktop.Misc;
using DYMO.Application.AllPlatforms.Interfaces;

using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.LabelAPI.Resources.Localization;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Events;
using DYMO.LabelAPI.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels
{
    #region [GUI]

    [Storyboard("PrinterRegion", "PrinterRegion")]
    public class PrinterRegionViewModel : BaseViewModelWithServices, IDisposable
    {
        #region Members

        /// <summary>
        /// Status dialog view model from the last run of the status command; it stays null until
        /// then and is disposed in Dispose.
        /// </summary>
        private PrinterStatusViewModel _printerStatusViewModel;
        /// <summary>
        /// Backing list, only replaced through the PrinterInfos setter so the old items are
        /// disposed first.
        /// </summary>
        private IList<PrinterInfoViewModel> _printerInfos;

        #endregion

        #region Commands

        private DelegateCommand _noPrinterCommand;
        /// <summary>
        /// Each command is created on first read and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand NoPrinterCommand => _noPrinterCommand ?? (_noPrinterCommand = new DelegateCommand(OnNoPrinter));

        private void OnNoPrinter()
        {
            var processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
            // The template's {0} placeholder is filled by the wrapper with a language-specific
            // segment before the page is opened.
            string url = PrinterUserGuideWrapper.GetLangSpecificURL(
                "https://media.example/dls/DCDesktop/win/{0}/Content/Printing/PrinterTroubleshooting.htm", false);
            processHelper.StartProcess(url);
        }

        private DelegateCommand _printerStatusCommand;
        public ICommand PrinterStatusCommand => _printerStatusCommand ?? (_printerStatusCommand = new DelegateCommand(OnPrinterStatus));

        private async void OnPrinterStatus()
        {
            // The printer is captured when the command runs, and the view model is kept in the
            // field so Dispose can release it.
            _printerStatusViewModel = new PrinterStatusViewModel(CurrentPrinter);
            await UserInteractionService.ShowDialogWindow(_printerStatusViewModel);
        }

        private DelegateCommand<bool> _buttonOpenCloseCommand;
        public ICommand ButtonOpenCloseCommand => _buttonOpenCloseCommand ?? (_buttonOpenCloseCommand = new DelegateCommand<bool>(OnButtonOpenClose));

        private async void OnButtonOpenClose(bool isOpen)
        {
            // Each printer is awaited in turn, so one call finishes before the next starts;
            // printers whose communication lacks INonActiveStatus are skipped.
            foreach (var printer in PrinterInfos.Select(x => x.Printer))
            {
                var printerDevice = printer.PrinterCommunication as INonActiveStatus;
                if (printerDevice != null)
                {
                    await printerDevice.SetNonActiveStatusEnabled(isOpen);
                }
            }
        }

        private DelegateCommand _downloadLabelTemplateCommand;
        public ICommand DownloadLabelTemplateCommand => _downloadLabelTemplateCommand ?? (_downloadLabelTemplateCommand = new DelegateCommand(OnDownloadLabelTemplate));

        private async void OnDownloadLabelTemplate()
        {
            var skuToDownload = RollStatusDialogHelper.GenerateSkusToDownload(CurrentPrinter, SkuNumber);
            // An empty SKU list means there is nothing to download, so no dialog is shown.
            if (skuToDownload.Count < 1)
            {
                return;
            }
            await RollStatusDialogHelper.ShowCustomConsumablesLabelDialog(skuToDownload);
            return;
        }

        #endregion

        #region Constructors / Destructors

        public PrinterRegionViewModel() : this(new PrinterRegionServiceModel()) { }

        /// <summary>
        /// Model must be set before UpdatePrinterInfos, which reads Model.Printers; the initial
        /// list is built before the model handlers are attached.
        /// </summary>
        public PrinterRegionViewModel(PrinterRegionBaseModel model)
        {
            Model = model;
            UpdatePrinterInfos(updateList: true);

            Model.PrinterChanged += Model_PrinterChanged;
            Model.PrintersChanged += Model_PrintersChanged;
            SubscribeToEvents();
        }

        /// <summary>
        /// The finalizer calls the same Dispose only when Dispose was not called explicitly.
        /// </summary>
        ~PrinterRegionViewModel()
        {
            Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Disables changing the current printer
        /// </summary>
        public bool IgnoreSetFirstPrinter { get; set; }

        /// <summary>
        /// The model holds the real printer list and current printer; this class only mirrors them.
        /// </summary>
        internal PrinterRegionBaseModel Model { get; }

        #endregion

        #region Printers

        private PrinterInfoViewModel _currentPrinterViewModel;

        public PrinterInfoViewModel CurrentPrinterViewModel
        {
            get { return _currentPrinterViewModel; }
            set
            {
                // This guard ends the loop where CurrentPrinter triggers UpdatePrinterInfos, which
                // assigns the same item back here.
                if (_currentPrinterViewModel == value) return;

                _currentPrinterViewModel = value;
                OnPropertyChanged(nameof(CurrentPrinterViewModel));
                // Only an item for a different printer is pushed to CurrentPrinter; a null
                // selection leaves the printer unchanged.
                if (_currentPrinterViewModel != null && !_currentPrinterViewModel.IsSameWith(CurrentPrinter))
                {
                    CurrentPrinter = _currentPrinterViewModel?.Printer;
                }
            }
        }
       
        private void UpdateCurrentPrinterViewModel(TwinTurboBaySelectionEventArgs args)
        {
            // This must be computed before the assignment below, after which the two printers
            // would always match.
            var printerNotChanged = CurrentPrinter.Equals(args.Printer);
            CurrentPrinter = args.Printer;            

            // Example: the user switches bays on the printer already selected, so
            // printerNotChanged is true and IsRollSwitched is set, and a consumable change is
            // published from the current consumable to the one in the newly active bay.
            if (printerNotChanged && args.Printer != null)
            {
                if (args.IsRollSwitched)
                {
                    var twinTurboPrinterCommunication = args.Printer.PrinterCommunication as LabelWriter550TwinTurboPrinterCommunication;
                    if (twinTurboPrinterCommunication != null)
                    {
                        // The right bay maps to ConsumableRight, and any other bay falls back to
                        // ConsumableLeft.
                        var newConsumableInPrinter = twinTurboPrinterCommunication.ActiveBay == EActiveBay.Right
                            ? twinTurboPrinterCommunication.ConsumableRight : twinTurboPrinterCommunication.ConsumableLeft;
        
                        EventService.GetEvent<ConsumableInPrinterChangedEvent>().Publish(new ConsumableInPrinterChangedArgs(
                        twinTurboPrinterCommunication.CurrentConsumable, newConsumableInPrinter, twinTurboPrinterCommunication.SkuNumber), null, null);

                        DesktopPreferenceService.LastUsedPrinter = args.Printer;
                    }
                }
            }
        }

        public IPrinter CurrentPrinter
        {
            get
            {
                return Model.CurrentPrinter;
            }
            set
            {
                IPrinter oldPrinter = Model.CurrentPrinter;
                // Null falls back to the first printer in the model's list. IgnoreSetFirstPrinter
                // blocks both this fallback and an explicit change.
                if (value == null)
                {
                    if (!IgnoreSetFirstPrinter)
                    {
                        ChangeCurrentPrinter(oldPrinter, Model.Printers.First());
                    }
                }
                else if (!value.Equals(oldPrinter))
                {
                    if (!IgnoreSetFirstPrinter)
                    {
                        ChangeCurrentPrinter(oldPrinter, value);
                    }
                }
                // Raised in every case, so bindings re-read Model.CurrentPrinter, which can still
                // be the old printer while a switch is pending or blocked.
                OnPropertyChanged(nameof(CurrentPrinter));
            }
        }

        /// <summary>
        /// Because this is async void, the CurrentPrinter setter returns before the switch
        /// finishes. ConfigureAwait(true) resumes on the captured context, so the event and the
        /// list update run there.
        /// </summary>
        private async void ChangeCurrentPrinter(IPrinter oldPrinter, IPrinter newPrinter)
        {
            await Model.SetCurrentPrinter(newPrinter).ConfigureAwait(true);
            // Passes whatever the model holds after the switch, not newPrinter itself.
            CurrentPrinterChanged?.Invoke(oldPrinter, Model.CurrentPrinter);
            UpdatePrinterInfos(updateList: false);
        }

        public IList<PrinterInfoViewModel> PrinterInfos
        {
            get { return _printerInfos; }
            private set
            {
                // Old items are disposed before replacement, so assigning null (as Dispose does)
                // only releases them.
                if (_printerInfos != null)
                {
                    foreach (var item in _printerInfos)
                    {
                        item.Dispose();
                    }
                }
                _printerInfos = value;
                OnPropertyChanged(nameof(PrinterInfos));
            }
        }

        private void UpdatePrinterInfos(bool updateList, bool replaceVirtual = false)
        {
            if (updateList)
            {
                // OrderByDescending on a bool puts true first, so printers whose communication
                // implements IRollStatus come first, and the rest keep model order. Example: model
                // order A (no roll status), B (roll status), C (roll status) becomes B, C, A.
                PrinterInfos = Model.Printers
                    .OrderByDescending(p => p.PrinterCommunication is IRollStatus)
                    .Select(p => new PrinterInfoViewModel(p))
                    .ToList();
            }
            // Normally this selects the item matching CurrentPrinter, or null if there is none.
            // When replaceVirtual is set and the current printer has the localized virtual name,
            // the first item is selected instead, which pushes its printer into CurrentPrinter.
            CurrentPrinterViewModel = !replaceVirtual || CurrentPrinter?.Name != PrinterStatusLoc.LWWVirtualName ? PrinterInfos.FirstOrDefault(x => x.IsSameWith(CurrentPrinter)) : PrinterInfos.FirstOrDefault();
        }

        /// <summary>
        /// Last SKU reported by consumable-in-printer events; the template download command reads
        /// it.
        /// </summary>
        public string SkuNumber
        {
            get { return _skuNumber; }
            set { SetField(ref _skuNumber, value); }
        }
        private string _skuNumber;
        #endregion

        #region Events

        /// <summary>
        /// Raised only after the model has finished switching, with the old printer and the model's
        /// resulting printer.
        /// </summary>
        public event CurrentPrinterChangedDelegate CurrentPrinterChanged;
        public delegate void CurrentPrinterChangedDelegate(IPrinter oldPrinter, IPrinter newPrinter);
        public delegate void ConsumableChangedEventDelegate(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnown, string skuNumber);

        /// <summary>
        /// Subscription tickets; null means not subscribed, which lets subscribing and
        /// unsubscribing be repeated without duplicates.
        /// </summary>
        private object _printerChangedTicket;
        private object _labelLoadedFromFileSystemTicket;
        private object _consumableChangedTicket;
        private object _consumableInPrinterChangedTicket;
        private object _printerChangedByBaySelectionTicket;

        #endregion

        #region Methods
        private void OnConsumableChanged(ILabelInfo<IPaperInfo> obj)
        {
            // The argument is ignored; the whole list is rebuilt and reselected, and the old items
            // are disposed.
            UpdatePrinterInfos(updateList: true);
        }

        private void OnLabelLoadedFromFileSystem(string fileName)
        {
            UpdatePrinterInfos(updateList: true);
        }

        private void OnPrinterChanged(PrinterChange printerChange)
        {
            // Raised before the null checks, so bindings refresh even when the method returns
            // early.
            OnPropertyChanged(nameof(CurrentPrinter));
            if (printerChange.OldPrinter == null || printerChange.NewPrinter == null)
            {
                return;
            }
            
            // When the old printer has one of the two twin-bay driver names and keeps the same
            // name, the stored both-roll preference for that printer name is removed.
            if ((printerChange.OldPrinter.DriverName == "DYMO LabelWriter 450 Twin Turbo" 
                || printerChange.OldPrinter.DriverName == "DYMO LabelWriter 550 Twin Turbo")
                && printerChange.OldPrinter.Name == printerChange.NewPrinter.Name)
            {
                DesktopPreferenceService.RemoveBothRollPrinter(printerChange.OldPrinter.Name);
            }
           
        }

        private void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
            SkuNumber = args.SkuNumber;
        }

        private void OnPrinterBaySelectionChanged(TwinTurboBaySelectionEventArgs args)
        {
            UpdateCurrentPrinterViewModel(args);
        }
        public void Commit()
        {
            // Delegates straight to the model.
            Model.Commit();
        }

        private void SubscribeToEvents()
        {
            // The null check keeps a second call from adding a duplicate subscription.
            if(_printerChangedTicket == null)
            {
                _printerChangedTicket = EventService.GetEvent<PrinterChangedEvent>().Subscribe(OnPrinterChanged, EDYMOEventType.ApplicationScope);
            }

            if(_labelLoadedFromFileSystemTicket == null)
            {
                _labelLoadedFromFileSystemTicket = EventService.GetEvent<LabelLoadedFromFileSystem>().Subscribe(OnLabelLoadedFromFileSystem, EDYMOEventType.ApplicationScope);
            }

            if(_consumableChangedTicket == null)
            {
                _consumableChangedTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe(OnConsumableChanged, EDYMOEventType.ApplicationScope);
            }

            if (_consumableInPrinterChangedTicket == null)
            {
                _consumableInPrinterChangedTicket = EventService.GetEvent<ConsumableInPrinterChangedEvent>().Subscribe(OnConsumableInPrinterChanged, EDYMOEventType.ApplicationScope);
            }

            if (_printerChangedByBaySelectionTicket == null)
            {
                _printerChangedByBaySelectionTicket = EventService.GetEvent<TwinTurboBaySelectionEvent>().Subscribe(OnPrinterBaySelectionChanged, EDYMOEventType.ApplicationScope);
            }
        }

        private void UnSubscribeToEvents()
        {

            // Each ticket is cleared after unsubscribing, so a repeated call does nothing.
            if(_printerChangedTicket != null)
            {
                EventService.GetEvent<PrinterChangedEvent>().Unsubscribe(_printerChangedTicket);
                _printerChangedTicket = null;
            }

            if(_labelLoadedFromFileSystemTicket != null)
            {
                EventService.GetEvent<LabelLoadedFromFileSystem>().Unsubscribe(_labelLoadedFromFileSystemTicket);
                _labelLoadedFromFileSystemTicket = null;
            }

            if(_consumableChangedTicket != null)
            {
                EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(_consumableChangedTicket);
                _consumableChangedTicket = null;
            }

            if(_consumableInPrinterChangedTicket != null)
            {
                EventService.GetEvent<ConsumableInPrinterChangedEvent>().Unsubscribe(_consumableInPrinterChangedTicket);
                _consumableInPrinterChangedTicket = null;
            }

            if(_printerChangedByBaySelectionTicket != null)
            {
                EventService.GetEvent<TwinTurboBaySelectionEvent>().Unsubscribe(_printerChangedByBaySelectionTicket);
                _printerChangedByBaySelectionTicket = null;
            }
        }

        #endregion

        #region EventHandlers

        private void Model_PrinterChanged(object sender, IPrinter e)
        {
            // A selection change in the model only reselects the matching item and leaves the list
            // in place.
            UpdatePrinterInfos(updateList: false);
        }

        private void Model_PrintersChanged(object sender, EventArgs e)
        {
            // A list change rebuilds every item and moves the selection off the virtual printer
            // when it is current.
            UpdatePrinterInfos(updateList: true, replaceVirtual: true);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // service, outside resource detach events
            Model.PrinterChanged -= Model_PrinterChanged;
            Model.PrintersChanged -= Model_PrintersChanged;

            _printerStatusViewModel?.Dispose();

            // Goes through the setter, which disposes every current item.
            PrinterInfos = null;
            UnSubscribeToEvents();
            // After an explicit Dispose the finalizer no longer runs.
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion
}
