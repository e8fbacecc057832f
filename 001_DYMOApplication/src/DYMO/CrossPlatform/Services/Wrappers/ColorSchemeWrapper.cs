using DYMO.LabelAPI;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A colour design of labels: the colour of the print on the colour of the label.
    /// </summary>
    public class ColorSchemeWrapper
    {
        public ColorSchemeWrapper(DYMOColor foregroundColor, DYMOColor backgroundColor)
        {
            ForegroundColor = foregroundColor;
            BackgroundColor = backgroundColor;
        }

        public DYMOColor ForegroundColor { get; }

        public DYMOColor BackgroundColor { get; }

        /// <summary>
        /// The name of an image drawn as the label's background; none for plain colours.
        /// </summary>
        public string BackgroundImage => null;

        public override bool Equals(object obj) => obj is ColorSchemeWrapper other && Equals(other.ForegroundColor, ForegroundColor) && Equals(other.BackgroundColor, BackgroundColor);

        public override int GetHashCode() => ForegroundColor?.GetHashCode() ?? 0;
    }
}
