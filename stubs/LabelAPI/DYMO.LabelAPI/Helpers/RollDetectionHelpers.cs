// Stand-in for the label engine's roll detection helper (see stubs/README.md).
using System.Linq;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Helpers
{
    /// <summary>Matches a label to the roll a printer reports.</summary>
    public static class RollDetectionHelpers
    {
        /// <summary>
        /// The label moved onto the consumable in the printer when that consumable is another SKU
        /// of the same paper; otherwise the label itself.
        /// </summary>
        public static ILabel<ILayoutManager> UpdateLabelInfo(IPrinter printer, ILabel label)
        {
            var result = (ILabel<ILayoutManager>)label;
            var inPrinter = (printer?.PrinterCommunication as IConsumableDetection)?.CurrentConsumable;
            if (inPrinter == null || label.LabelInfo == null || inPrinter.SKU == label.LabelInfo.SKU || !Equals(inPrinter.PaperInfo, label.PaperInfo))
                return result;
            return LabelFactory.CreateLabelFromExistingLabel(result, LayoutManagerFactory.Create(result.LayoutManager), inPrinter);
        }
    }
}
