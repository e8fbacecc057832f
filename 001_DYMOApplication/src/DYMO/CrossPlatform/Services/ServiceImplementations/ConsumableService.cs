/*
 * Holds the current label info and lists label infos from the label engine's data plus the custom
 * ones, filtered by printer family. A label info fits a printer when any printer family of its
 * paper is also a family of the printer's driver. Every change of the current label info goes
 * through SetCurrent, which publishes ConsumableChangedEvent. The PrinterChangedEvent handler and
 * the undo command use that same path. The undo service reads and restores the current label info
 * through CommandForUndoService.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The label infos of the label engine's data and the user's custom ones. When the printer
    /// changes to one that cannot print the current label info, its default label info becomes
    /// current.
    /// </summary>
    [DYMOServiceExport(typeof(IConsumableService))]
    public class ConsumableService : IConsumableService
    {
        #region fields

        /// <summary>
        /// Assigned only in SetCurrent, so each real change is announced.
        /// </summary>
        private ILabelInfo<IPaperInfo> _currentLabelInfo;

        #endregion

        #region constructors

        public ConsumableService()
        {
            // Subscribing in the constructor makes the label info follow every printer change from
            // the moment the service exists.
            EventService.GetEvent<PrinterChangedEvent>().Subscribe(OnPrinterChanged, ServiceImplementations.EventService.EDYMOEventType.ApplicationScope);
            // The command reads the field directly and restores through SetCurrent. An undo or
            // redo that changes the label info therefore also publishes ConsumableChangedEvent,
            // and restoring an equal value publishes nothing.
            CommandForUndoService = new UndoCommand(() => _currentLabelInfo, state => SetCurrent((ILabelInfo<IPaperInfo>)state));
        }

        #endregion

        #region properties

        private IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        private IPrinter CurrentPrinter => ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value.CurrentPrinter;

        public ILabelInfo<IPaperInfo> CurrentLabelInfo => _currentLabelInfo;

        /// <summary>
        /// Built anew on each read, with the engine's label infos first and then the custom ones. A
        /// caller therefore sees custom labels imported since its last read.
        /// </summary>
        public EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos =>
            new EnumerableCollection<ILabelInfo<IPaperInfo>>(LabelData.LabelInfos.Concat(CustomLabelInfoFactory.Instance.CustomLabelInfos));

        /// <summary>
        /// Empty rather than null when no printer is current.
        /// </summary>
        public IEnumerable<ILabelInfo<IPaperInfo>> CompatibleLabelInfos =>
            CurrentPrinter == null ? Enumerable.Empty<ILabelInfo<IPaperInfo>>() : ConsumablesForPrinter(CurrentPrinter.DriverName);

        /// <summary>
        /// While true, OnPrinterChanged leaves the current label info as it is.
        /// </summary>
        public bool IgnorePrinterChange { get; set; }

        public UndoCommand CommandForUndoService { get; }

        #endregion

        #region methods

        public void SetCurrentLabelInfo(ILabelInfo<IPaperInfo> labelInfo, ELabelInfoSelection selection = ELabelInfoSelection.FromOptions, bool markComplete = true)
        {
            SetCurrent(labelInfo);
        }

        public EnumerableCollection<ILabelInfo<IPaperInfo>> ConsumablesForPrinter(string driverName)
        {
            // Materialized once, so the filter below does not ask the label data again for each
            // label info.
            var families = LabelData.FamiliesOfPrinter(driverName).ToList();
            return new EnumerableCollection<ILabelInfo<IPaperInfo>>(LabelInfos.Where(l => l.PaperInfo.PrinterFamilies.Any(families.Contains)));
        }

        /// <summary>
        /// The roll in the printer when asked for and known; else the first label info of the
        /// printer for the user's region; null for no printer.
        /// </summary>
        public ILabelInfo<IPaperInfo> DefaultPaperForPrinter(IPrinter printer, bool useConsumableInPrinter)
        {
            if (printer == null)
                return null;
            if (useConsumableInPrinter && printer.PrinterCommunication is IRollStatus rollStatus && rollStatus.CurrentConsumable != null)
                return rollStatus.CurrentConsumable;

            var labelInfos = ConsumablesForPrinter(printer.DriverName);
            // Example: the printer's label infos are A (other region), B (no region) and C (user's
            // region). B is returned, as the first that passes either test. When none passes, A,
            // the first of all, is returned. An empty list gives null.
            return labelInfos.FirstOrDefault(l => l.Region == DYMORegionHelper.CurrentRegion || l.Region == EDYMO_Region.eRegionNone) ?? labelInfos.FirstOrDefault();
        }

        public bool DoesPrinterSupportLabelInfo(ILabelInfo<IPaperInfo> labelInfo, IPrinter printer, string printerName = null)
        {
            // False for a null label info or a null printer.
            return labelInfo != null && printer != null && LabelData.FamiliesOfPrinter(printer.DriverName).Any(labelInfo.PaperInfo.PrinterFamilies.Contains);
        }

        /// <exception cref="System.Xml.XmlException">The file is not a custom label file.</exception>
        public void ImportCustomLabelsFromFile(string filePath, out ILabelInfo<IPaperInfo> currentLabelInfo)
        {
            List<ILabelInfo<IPaperInfo>> imported;
            using (var reader = new StreamReader(filePath))
            {
                // The file is read completely before the stored custom labels are touched, so a
                // failing read leaves them unchanged.
                imported = CustomLabelInfoFactory.Read(reader, out currentLabelInfo);
            }

            // A custom label imported again replaces the one of the same SKU.
            var skus = imported.Select(l => l.SKU).ToList();
            // Example: stored X1 and X2, imported X2' (same SKU as X2) and Y, gives X1, X2', Y.
            // The imported labels go to the end, so a replaced label does not keep its place.
            var customLabels = CustomLabelInfoFactory.Instance.CustomLabelInfos.Where(l => !skus.Contains(l.SKU)).Concat(imported).ToList();
            // The factory and the preferences are given the same list, so both hold the same set
            // after an import.
            CustomLabelInfoFactory.Instance.CustomLabelInfos = customLabels;
            ((IConsumableServicePreferences)ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value).CustomLabels = customLabels;
        }

        private void SetCurrent(ILabelInfo<IPaperInfo> labelInfo)
        {
            // Equals also handles null on either side. Setting null while null, or an equal label
            // info again, publishes nothing.
            if (Equals(_currentLabelInfo, labelInfo))
                return;
            _currentLabelInfo = labelInfo;
            EventService.GetEvent<ConsumableChangedEvent>().Publish(labelInfo);
        }

        private void OnPrinterChanged(PrinterChange change)
        {
            // A null current label info counts as unsupported, so a printer set while no label
            // info is current brings in that printer's default.
            if (IgnorePrinterChange || change.NewPrinter == null || DoesPrinterSupportLabelInfo(_currentLabelInfo, change.NewPrinter))
                return;
            // The roll in the printer is preferred over the list default. A printer without label
            // infos yields null, which clears the current label info.
            SetCurrentLabelInfo(DefaultPaperForPrinter(change.NewPrinter, true), ELabelInfoSelection.FromStorage, false);
        }

        #endregion
    }
}
