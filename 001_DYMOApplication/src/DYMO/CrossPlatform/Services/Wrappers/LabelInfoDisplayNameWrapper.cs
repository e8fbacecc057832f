using System.Globalization;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// The size and material of a label info, in the unit of measurement of the preferences:
    /// "2.31 in x 4 in, Paper"; a continuous paper has only its width.
    /// </summary>
    public class LabelInfoDisplayNameWrapper : ILabelDisplayNameWrapper
    {
        private const float MM_PER_INCH = 25.4f;

        public ILabelInfo<IPaperInfo> LabelInfo { get; set; }

        public string Details
        {
            get
            {
                if (LabelInfo?.PaperInfo == null)
                    return string.Empty;
                bool metric = PreferenceService.StoredMeasurementType(ServiceLocator.Instance.CreateTypeFromInterface<IApplicationPreferenceHelper>()) == EMeasurementType.Metric;
                string size = Length(LabelInfo.PaperInfo.Width, metric);
                if (LabelInfo.PaperInfo.Height > 0)
                    size += " x " + Length(LabelInfo.PaperInfo.Height, metric);
                return $"{size}, {LabelInfo.Material}";
            }
        }

        private static string Length(float inches, bool metric) =>
            metric ? (inches * MM_PER_INCH).ToString("0.#", CultureInfo.CurrentCulture) + " mm" : inches.ToString("0.##", CultureInfo.CurrentCulture) + " in";
    }
}
