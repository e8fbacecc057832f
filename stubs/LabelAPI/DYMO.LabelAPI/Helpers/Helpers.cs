// Stand-in for the label engine's label and paper helpers (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Helpers
{
    /// <summary>Base of the screen resolution factories: the plain screen resolution unless overridden.</summary>
    public abstract class ScreenResolutionFactory : IScreenResolutionFactory
    {
        public virtual IResolution ScreenResolution => new Resolution();
    }

    /// <summary>Day-of-the-Week storage labels.</summary>
    public static class DowStorageLabelHelper
    {
        /// <summary>True when the SKU or name is a Day-of-the-Week consumable's.</summary>
        public static bool IsDowStorageLabel(string skuOrName) =>
            !string.IsNullOrEmpty(skuOrName) && LabelData.LabelInfos.Any(l => l.IsDayOfTheWeek && (l.SKU == skuOrName || l.Name == skuOrName));
    }

    /// <summary>Label and selection helpers.</summary>
    public static class LabelsAndObjectsHelper
    {
        /// <summary>Set while a selection change should not update the properties pane.</summary>
        public static bool IsSelectionChangeIgnored { get; set; }

        /// <summary>True when the consumable is sold in every region (general availability).</summary>
        public static bool IsGALabel(string sku) => LabelData.FindBySKU(sku)?.Region == EDYMO_Region.eRegionNone;
    }
}

namespace DYMO.LabelAPI
{
    /// <summary>The user's sales region, from the current culture's country.</summary>
    public static class DYMORegionHelper
    {
        private static readonly string[] UsCountries = { "US", "CA", "MX" };

        public static EDYMO_Region CurrentRegion => RegionOf(RegionInfo.CurrentRegion.TwoLetterISORegionName);

        public static EDYMO_Region RegionOf(string country) => UsCountries.Contains(country) ? EDYMO_Region.eDYMO_Region_US : EDYMO_Region.Edr_Europe;
    }

    /// <summary>Finds consumables in the label data.</summary>
    public static class LabelInfoFactory
    {
        /// <summary>The consumable of the SKU if the printer takes it, else null.</summary>
        public static ILabelInfo<IPaperInfo> GetRegionableLabelInfoForPrinterBySKU(string driverName, string sku) =>
            LabelData.LabelInfosForPrinter(driverName).FirstOrDefault(l => l.SKU == sku);

        public static IEnumerable<ILabelInfo<IPaperInfo>> GetLabelInfosForPrinter(string driverName) => LabelData.LabelInfosForPrinter(driverName);

        public static ILabelInfo<IPaperInfo> GetLabelInfoBySKU(string sku) => LabelData.FindBySKU(sku);
    }

    /// <summary>Finds papers in the label data.</summary>
    public static class PaperInfoFactory
    {
        public static IEnumerable<IPaperInfo> GetPaperInfosForPrinter(string driverName) => LabelData.PapersForPrinter(driverName);
    }
}
