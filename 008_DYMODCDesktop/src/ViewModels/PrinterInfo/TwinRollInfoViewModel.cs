/*
 * Pairs the left and right roll-info view models of one twin-roll printer and exposes which roll
 * is active. The selection is read and written through the twin-roll status held by the left view
 * model. Setting it keeps the current auto or manual mode, then notifies bindings, the left view
 * model and IsRightRollSelectionChanged listeners. A bay-selection event for the same printer
 * refreshes the selection binding. Dispose unsubscribes from that event and disposes both child
 * view models.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Events;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class TwinRollInfoViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Both services are resolved from the service locator on first use and then cached in the
        /// fields below.
        /// </summary>
        protected IConsumableService ConsumableService => _consumableService ?? (_consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value);
        private DYMO.CrossPlatform.Services.Interfaces.IConsumableService _consumableService;

        private IDYMOEventService EventService => _eventService ?? (_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);
        private DYMO.CrossPlatform.Services.Interfaces.IDYMOEventService _eventService;

        public event EventHandler IsRightRollSelectionChanged;

        public IPrinter Printer { get; }

        public TwinRollInfoViewModel(IPrinter printer)
        {
            Printer = printer;

            RollInfoLeftVM = new RollInfoLeftViewModel(printer);
            RollInfoRightVM = new RollInfoRightViewModel(printer);

            _twinTurboBaySelectionTicket = EventService.GetEvent<TwinTurboBaySelectionEvent>().Subscribe(OnTwinTurboBaySelection);
        }


        public RollInfoLeftViewModel RollInfoLeftVM { get; }
        public RollInfoRightViewModel RollInfoRightVM { get; }

        public bool IsRightRollSelected
        {
            // Manual and automatic right selections both count as right, and a null status reads
            // as left.
            get { return TwinRollStatus?.RollSelection == ERollSelection.Manual_Right || TwinRollStatus?.RollSelection == ERollSelection.Auto_Right; }
            set
            {
                // The mode and active bay are captured before the change. The mode keeps auto
                // selection on or off while switching sides, and the bay lets the event args
                // report whether the active bay really changed. For example, auto mode with value
                // true sets Auto_Right.
                bool isAutoSelection = TwinRollStatus?.IsAutoSelection ?? false;
                EActiveBay? formerBay = TwinRollStatus?.ActiveBay;

                if (value)
                {
                    TwinRollStatus?.SetRollSelection(isAutoSelection ? ERollSelection.Auto_Right : ERollSelection.Manual_Right);
                }
                else
                {
                    TwinRollStatus?.SetRollSelection(isAutoSelection ? ERollSelection.Auto_Left : ERollSelection.Manual_Left);
                }

                OnPropertyChanged(nameof(IsRightRollSelected));

                RollInfoLeftVM.OnRollInfoSelected(new TwinTurboBaySelectionEventArgs(Printer, TwinRollStatus?.ActiveBay != formerBay));
                IsRightRollSelectionChanged?.Invoke(this, null);
            }
        }

        public bool IsUnknownConsumable
        {
            get { return RollInfoLeftVM?.IsUnknownConsumable == true || RollInfoRightVM?.IsUnknownConsumable == true; }
        }

        public string UnknownConsumableSkuNumbers
        {
            get
            {
                string leftSKU = RollInfoLeftVM?.IsUnknownConsumable == true ? RollInfoLeftVM.RollStatusLeftVM.SkuNumber : string.Empty;
                string rightSKU = RollInfoRightVM?.IsUnknownConsumable == true ? RollInfoRightVM.RollStatusRightVM.SkuNumber : string.Empty;

                // The comma is added only when both SKUs are present. Left 1 and right 2 give
                // "1,2", only right 2 gives "2", and neither gives an empty string.
                if (!string.IsNullOrWhiteSpace(leftSKU) && !string.IsNullOrWhiteSpace(rightSKU))
                    leftSKU += "," + rightSKU;
                else
                    leftSKU += rightSKU;

                return leftSKU;
            }
        }

        private ITwinRollStatus TwinRollStatus => RollInfoLeftVM.TwinRollStatus;

        public void SetAutoSelection(bool value)
        {
            TwinRollStatus?.SetAutoSelection(value);
        }

        public virtual void Dispose()
        {
            // The ticket is cleared after unsubscribing, so a second Dispose skips the event
            // service.
            if (_twinTurboBaySelectionTicket != null)
            {
                EventService.GetEvent<TwinTurboBaySelectionEvent>().Unsubscribe(_twinTurboBaySelectionTicket);
                _twinTurboBaySelectionTicket = null;
            }
            RollInfoLeftVM.Dispose();
            RollInfoRightVM.Dispose();
        }

        private void OnTwinTurboBaySelection(TwinTurboBaySelectionEventArgs args)
        {
            // Events for other printers are ignored, and a matching event refreshes the selection
            // binding only when it reports a roll switch.
            if (args.Printer != null && args.Printer == Printer)
            {
                // Refresh content
                if (args.IsRollSwitched)
                {
                    OnPropertyChanged(nameof(IsRightRollSelected));
                }
            }
        }

        private object _twinTurboBaySelectionTicket;
    }
}
