/*
 * Declares the printer service the SDK exposes: listing printers, printing one label or a
 * collection of labels to a named printer, printing from web-page parameters, and querying the
 * roll loaded in a printer; each print call is asynchronous and reports its outcome as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DymoSDK.Interfaces
{
    /// <summary>
    /// The SDK's printer service: lists printers, prints labels and reports roll status.
    /// </summary>
    public interface IDymoPrinter
    {
        IEnumerable<IPrinter> GetPrinters();

        /// <summary>
        /// Every option after printerName has a default, so passing only the label and printer name
        /// prints one uncollated, unmirrored copy with rollSelected 0.
        /// </summary>
        Task<bool> PrintLabel(IDymoLabel label, string printerName, int copies = 1, bool collate = false, bool mirror = false, int rollSelected = 0, bool chainMarks = false, bool barcodeGraphsQuality = false);

        Task<bool> PrintLabel(IEnumerable<IDymoLabel> labelsCollection, string printerName, int copies = 1, bool collate = false, bool mirror = false, int rollSelected = 0, bool chainMarks = false, bool barcodeGraphsQuality = false);

        Task<bool> WebPrintLabel(IDymoLabel label, WebPrintParameters printParam);

        bool IsRollStatusSupported(string printerName);

        Task<IRollStatusInPrinter> GetRollStatusInPrinter(string printerName);
    }
}
