using System.Collections.Generic;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The label infos (papers) known to the application and the one the label is designed for.
    /// A change of the current one is announced with ConsumableChangedEvent.
    /// </summary>
    public interface IConsumableService
    {
        ILabelInfo<IPaperInfo> CurrentLabelInfo { get; }

        /// <summary>
        /// Every change publishes ConsumableChangedEvent, however the label info was chosen.
        /// </summary>
        /// <param name="selection">How the label info was chosen; it does not change what is done.</param>
        /// <param name="markComplete">False while the caller goes on changing the label; it does not
        /// change what is done.</param>
        void SetCurrentLabelInfo(ILabelInfo<IPaperInfo> labelInfo, ELabelInfoSelection selection = ELabelInfoSelection.FromOptions, bool markComplete = true);

        /// <summary>
        /// All label infos, custom ones included.
        /// </summary>
        EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos { get; }

        /// <summary>
        /// The label infos the current printer can print.
        /// </summary>
        IEnumerable<ILabelInfo<IPaperInfo>> CompatibleLabelInfos { get; }

        EnumerableCollection<ILabelInfo<IPaperInfo>> ConsumablesForPrinter(string driverName);

        /// <param name="useConsumableInPrinter">True: the roll in the printer when it reports one.</param>
        ILabelInfo<IPaperInfo> DefaultPaperForPrinter(IPrinter printer, bool useConsumableInPrinter);

        /// <param name="printerName">Unused here: support depends on the printer's driver.</param>
        bool DoesPrinterSupportLabelInfo(ILabelInfo<IPaperInfo> labelInfo, IPrinter printer, string printerName = null);

        /// <summary>
        /// While true, a change of printer leaves the current label info as it is.
        /// </summary>
        bool IgnorePrinterChange { get; set; }

        /// <summary>
        /// Adds the custom label infos of the file and keeps them in the preferences.
        /// </summary>
        /// <param name="currentLabelInfo">The label info of the file marked as current, else null.</param>
        void ImportCustomLabelsFromFile(string filePath, out ILabelInfo<IPaperInfo> currentLabelInfo);

        UndoCommand CommandForUndoService { get; }
    }
}
