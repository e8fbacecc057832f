using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Positions on a gradient between two colours, as the gradient colour controls show them:
    /// 0 is the start colour and 1 the end colour.
    /// </summary>
    public static class ColorUtility
    {
        /// <summary>
        /// The colour at <paramref name="value"/> (0..1) between start and end, channel by channel.
        /// </summary>
        public static DYMOColor GetGradientColor(DYMOColor start, DYMOColor end, float value)
        {
            return new DYMOColor(
                start.R + (end.R - start.R) * value,
                start.G + (end.G - start.G) * value,
                start.B + (end.B - start.B) * value,
                start.A + (end.A - start.A) * value);
        }

        /// <summary>
        /// The position (0..1) on the gradient nearest to <paramref name="color"/>; 0 when start
        /// and end are the same colour.
        /// </summary>
        public static float GetGradientValue(DYMOColor start, DYMOColor end, DYMOColor color)
        {
            float dr = end.R - start.R, dg = end.G - start.G, db = end.B - start.B;
            float length = dr * dr + dg * dg + db * db;
            if (length == 0)
            {
                return 0;
            }

            float value = ((color.R - start.R) * dr + (color.G - start.G) * dg + (color.B - start.B) * db) / length;
            if (value < 0)
            {
                return 0;
            }
            return value > 1 ? 1 : value;
        }
    }
}
