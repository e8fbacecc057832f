using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.Printers
{
    /// <summary>
    /// Keeps the printers the printer library finds, watches their state, and prints on the
    /// current one.
    /// </summary>
    [DYMOServiceExport(typeof(IPrinterService))]
    public class PrinterService : IPrinterService
    {
        #region fields

        /// <summary>How often the printer library is asked again for printers and their state.</summary>
        private const int RefreshIntervalMilliseconds = 2000;

        private readonly Timer _refreshTimer;
        private int _refreshing;
        private IRollStatus _currentRollStatus;

        #endregion

        #region constructors

        public PrinterService()
        {
            PrinterFactory.Instance.Initialize();
            foreach (IPrinter printer in PrinterFactory.Instance.Printers)
                AddPrinter(printer);
            _refreshTimer = new Timer(_ => OnRefreshTimer(), null, RefreshIntervalMilliseconds, RefreshIntervalMilliseconds);
        }

        #endregion

        #region properties

        public EnumerableCollection<IPrinter> Printers { get; } = new EnumerableCollection<IPrinter>();

        public EnumerableCollection<IPrinter> CompatiblePrinters
        {
            get
            {
                ILabelInfo<IPaperInfo> labelInfo = ConsumableService.CurrentLabelInfo;
                return new EnumerableCollection<IPrinter>(Printers.Where(p => ConsumableService.DoesPrinterSupportLabelInfo(labelInfo, p)));
            }
        }

        public IPrinter CurrentPrinter { get; private set; }

        private IConsumableService ConsumableService => ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;

        private IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        #endregion

        #region methods

        /// <summary>
        /// A null printer, or the current one, changes nothing. The roll of the new printer is
        /// watched from now on, and PrinterChangedEvent is published.
        /// </summary>
        public async Task SetCurrentPrinter(IPrinter printer, bool saveInSettings = true)
        {
            if (printer == null || printer == CurrentPrinter)
                return;

            IPrinter oldPrinter = CurrentPrinter;
            if (oldPrinter != null)
                await oldPrinter.DeactivateCurrentPrinter();

            WatchRoll(printer.PrinterCommunication as IRollStatus);
            CurrentPrinter = printer;
            await printer.ActivateCurrentPrinter(true);

            if (saveInSettings)
                ((IPrinterServicePreferences)ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value).LastUsedPrinter = printer;

            EventService.GetEvent<PrinterChangedEvent>().Publish(new PrinterChange(oldPrinter, printer));
        }

        public IPrinter GetFirstCompatiblePrinter(ILabelInfo<IPaperInfo> labelInfo)
        {
            if (labelInfo == null)
                return null;
            return Printers.FirstOrDefault(p => ConsumableService.DoesPrinterSupportLabelInfo(labelInfo, p));
        }

        /// <summary>
        /// Throws when no printer is current; a printer that refuses the job throws its
        /// DYMOPrinterException.
        /// </summary>
        public Task PrintAsync(IEnumerable<ILabel<ILayoutManager>> labels, PrintParameters printParameters)
        {
            if (CurrentPrinter == null)
                throw new InvalidOperationException("There is no printer to print on.");
            return CurrentPrinter.Print(labels, printParameters);
        }

        /// <summary>
        /// Nothing is announced when the current printer does not report its roll.
        /// </summary>
        public void CheckConsumable()
        {
            if (CurrentPrinter?.PrinterCommunication is IRollStatus rollStatus)
                EventService.GetEvent<ConsumableInPrinterChangedEvent>().Publish(new ConsumableInPrinterChangedArgs(null, rollStatus.CurrentConsumable, rollStatus.SkuNumber));
        }

        private void WatchRoll(IRollStatus rollStatus)
        {
            if (_currentRollStatus != null)
            {
                _currentRollStatus.RollStatusChanged -= OnRollStatusChanged;
                _currentRollStatus.ConsumableChanged -= OnConsumableChanged;
            }
            _currentRollStatus = rollStatus;
            if (rollStatus != null)
            {
                rollStatus.RollStatusChanged += OnRollStatusChanged;
                rollStatus.ConsumableChanged += OnConsumableChanged;
            }
        }

        private void AddPrinter(IPrinter printer)
        {
            Printers.Add(printer);
            if (printer.PrinterCommunication is IPrinterInfo printerInfo)
                printerInfo.IsConnectedChanged += OnIsConnectedChanged;
        }

        private void RemovePrinter(IPrinter printer)
        {
            Printers.Remove(printer);
            if (printer.PrinterCommunication is IPrinterInfo printerInfo)
                printerInfo.IsConnectedChanged -= OnIsConnectedChanged;
        }

        /// <summary>
        /// The printer library reports state changes through the printers' events while it reads
        /// the printers again; the list itself is changed on the main thread, where it is shown.
        /// A refresh still running when the timer fires again is not doubled.
        /// </summary>
        private void OnRefreshTimer()
        {
            if (Interlocked.Exchange(ref _refreshing, 1) == 1)
                return;
            try
            {
                PrinterFactory.Instance.RefreshPrinters(false);
                List<IPrinter> found = PrinterFactory.Instance.Printers.ToList();
                ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(() => UpdatePrinters(found));
            }
            catch (Exception e)
            {
                DYMOLog.Error(e);
            }
            finally
            {
                Interlocked.Exchange(ref _refreshing, 0);
            }
        }

        /// <summary>
        /// Printers gone from the library are dropped and new ones added; the current printer
        /// stays current even when it is gone.
        /// </summary>
        private void UpdatePrinters(List<IPrinter> found)
        {
            List<IPrinter> gone = Printers.Except(found).ToList();
            List<IPrinter> added = found.Except(Printers).ToList();
            if (gone.Count == 0 && added.Count == 0)
                return;

            gone.ForEach(RemovePrinter);
            added.ForEach(AddPrinter);
            EventService.GetEvent<AvailablePrintersChangedEvent>().Publish(Printers.ToList());
        }

        #endregion

        #region event handlers

        private void OnIsConnectedChanged(object sender, bool isConnected)
        {
            EventService.GetEvent<PrinterConnectionChangedEvent>().Publish((IPrinterCommunication)sender);
        }

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            EventService.GetEvent<RollStatusChangedEvent>().Publish((IRollStatus)sender);
        }

        private void OnConsumableChanged(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnownConsumable, string skuNumber)
        {
            EventService.GetEvent<ConsumableInPrinterChangedEvent>().Publish(new ConsumableInPrinterChangedArgs(lastKnownConsumable, newConsumable, skuNumber));
        }

        #endregion
    }
}
