// Stand-in for the label engine's font size conversions (see stubs/README.md).
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>Font sizes between points (1/72 inch) and pixels of a resolution.</summary>
    public static class FontUnitHelper
    {
        public static float ToPixelFromPoint(this float points, IResolution resolution) => points * resolution.DPI / 72f;

        public static float ToPointFromPixel(this float pixels, IResolution resolution) => pixels * 72f / resolution.DPI;
    }
}
