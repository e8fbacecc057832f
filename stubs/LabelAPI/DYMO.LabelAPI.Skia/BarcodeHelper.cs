// Stand-in for the label engine's Skia BarcodeHelper: the blank renderer draws no barcode, so there is no resolution hint to update.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Skia
{
    public static class BarcodeHelper
    {
        public static void UpdateResolutionHint(ILabel<ILayoutManager> label)
        {
        }

        public static void UpdateResolutionHint(ILabelObject labelObject, IPrinter printer)
        {
        }
    }
}
