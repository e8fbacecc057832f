using System.Collections.Generic;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The printers found, the one labels print on, and printing. Changes are announced with
    /// AvailablePrintersChangedEvent, PrinterChangedEvent, PrinterConnectionChangedEvent,
    /// RollStatusChangedEvent and ConsumableInPrinterChangedEvent.
    /// </summary>
    public interface IPrinterService
    {
        EnumerableCollection<IPrinter> Printers { get; }

        /// <summary>The printers that can print the current label info.</summary>
        EnumerableCollection<IPrinter> CompatiblePrinters { get; }

        IPrinter CurrentPrinter { get; }

        /// <param name="saveInSettings">True: the printer is kept as the last used one.</param>
        Task SetCurrentPrinter(IPrinter printer, bool saveInSettings = true);

        /// <summary>The first printer that can print the label info; null when none can.</summary>
        IPrinter GetFirstCompatiblePrinter(ILabelInfo<IPaperInfo> labelInfo);

        /// <summary>Prints the labels on the current printer.</summary>
        Task PrintAsync(IEnumerable<ILabel<ILayoutManager>> labels, PrintParameters printParameters);

        /// <summary>
        /// Announces the roll in the current printer as newly detected, so that listeners compare
        /// it with the label again.
        /// </summary>
        void CheckConsumable();
    }
}
