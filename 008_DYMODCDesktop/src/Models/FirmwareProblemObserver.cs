/*
 * Watches the firmware-managed printers that the printer service reports, and opens a printer
 * status dialog when one of them reports a firmware problem. The constructor subscribes to the
 * available-printers event and builds the first map. Each later change rebuilds the map through
 * UpdatePrinters, which first unhooks and drops the old managers through Clear. The map from
 * firmware manager to printer is the only shared state, and it is what turns an event sender back
 * into its printer. Dispose drops the subscription and unhooks every manager.
 */
using System;
using System.Collections.Generic;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Models
{
    public class FirmwareProblemObserver : IDisposable
    {
        private readonly object _availablePrintersChangedEventTicket;
        /// <summary>
        /// Keys are the managers whose HasFirmwareProblemChanged is hooked, so this map and those
        /// subscriptions must always change together.
        /// </summary>
        private readonly IDictionary<IFirmwarePrinterManager, IPrinter> _firmwarePrinterManagers = new Dictionary<IFirmwarePrinterManager, IPrinter>();

        public FirmwareProblemObserver()
        {
            // The returned ticket is kept because Dispose needs it to unsubscribe.
            _availablePrintersChangedEventTicket = EventService.GetEvent<CrossPlatform.Services.Events.AvailablePrintersChangedEvent>().Subscribe(OnAvailablePrintersChanged);
            UpdatePrinters();
        }

        private CrossPlatform.Services.Interfaces.IPrinterService PrinterService
        {
            get
            {
                return ServiceLocator.Instance.CreateServiceFromInterface<CrossPlatform.Services.Interfaces.IPrinterService>().Value;
            }
        }

        private CrossPlatform.Services.Interfaces.IDYMOEventService EventService
        {
            get
            {
                return ServiceLocator.Instance.CreateServiceFromInterface<CrossPlatform.Services.Interfaces.IDYMOEventService>().Value;
            }
        }

        private IDesktopUserInteractionService UserInteractionService
        {
            get
            {
                return ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
            }
        }

        private CrossPlatform.Common.Interfaces.IThreadHelper ThreadHelper
        {
            get
            {
                return ServiceLocator.Instance.CreateTypeFromInterface<CrossPlatform.Common.Interfaces.IThreadHelper>();
            }
        }

        private void OnAvailablePrintersChanged(IEnumerable<IPrinter> obj)
        {
            UpdatePrinters();
        }

        private void UpdatePrinters()
        {
            // Clearing first unhooks the previous managers, so a manager that comes back after a
            // refresh is not subscribed twice and does not open two dialogs.
            Clear();
            foreach (IPrinter printer in PrinterService.Printers)
            {
                // Printers whose communication lacks firmware management, or that return no
                // manager, are left out and never open a dialog.
                if (printer.PrinterCommunication is ISupportFirmwareManagement supportFirmwareManagment)
                {
                    IFirmwarePrinterManager firmwareManager = supportFirmwareManagment.GetFirmwarePrinterManager();
                    if (firmwareManager != null)
                    {
                        firmwareManager.HasFirmwareProblemChanged += OnHasFirmwareProblemChanged;
                        // Dictionary.Add throws if two printers return the same manager instance,
                        // and by then its handler has already been attached.
                        _firmwarePrinterManagers.Add(firmwareManager, printer);
                    }
                }
            }
        }

        private void Clear()
        {
            foreach (var factoryFirmwareManager in _firmwarePrinterManagers.Keys)
            {
                factoryFirmwareManager.HasFirmwareProblemChanged -= OnHasFirmwareProblemChanged;
            }
            _firmwarePrinterManagers.Clear();
        }

        private void OnHasFirmwareProblemChanged(object sender, bool hasFirmwareProblem)
        {
            if (hasFirmwareProblem == false) //only handle problem detected change
            {
                return;
            }

            // A sender that is no longer in the map, such as a manager dropped by an earlier
            // Clear, is ignored.
            if (!_firmwarePrinterManagers.TryGetValue((IFirmwarePrinterManager)sender, out IPrinter printer))
            {
                return;
            }

            // The view model and the dialog are created inside the main-thread callback, not on
            // the thread that raised the event.
            ThreadHelper.InvokeOnMainThread(() =>
            {
                PrinterStatusViewModel viewModel = new (printer);
                UserInteractionService.ShowDialogWindow(viewModel, true, true);
            });
        }

        public void Dispose()
        {
            // Unsubscribing before Clear stops later printer-list events from rebuilding the map
            // and hooking the managers again.
            EventService.GetEvent<CrossPlatform.Services.Events.AvailablePrintersChangedEvent>().Unsubscribe(_availablePrintersChangedEventTicket);
            Clear();
        }
    }
}
