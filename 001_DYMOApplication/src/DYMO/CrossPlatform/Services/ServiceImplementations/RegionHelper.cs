using System.Globalization;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The user's country and the label region it belongs to.
    /// </summary>
    [DYMOExport(typeof(IRegionHelper), true)]
    public class RegionHelper : IRegionHelper
    {
        public string GeoName => RegionInfo.CurrentRegion.TwoLetterISORegionName;

        public EDYMO_Region Region => DYMORegionHelper.RegionOf(GeoName);
    }
}
