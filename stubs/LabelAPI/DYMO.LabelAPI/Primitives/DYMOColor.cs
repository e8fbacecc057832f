// Stand-in for the label engine's colour (see stubs/README.md).
using System.Globalization;

namespace DYMO.LabelAPI
{
    /// <summary>An RGBA colour, each component 0..1.</summary>
    public class DYMOColor
    {
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; } = 1;

        public DYMOColor() { }

        public DYMOColor(float r, float g, float b, float a = 1)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        #region Named colours

        public static DYMOColor Black => new DYMOColor(0, 0, 0);
        public static DYMOColor White => new DYMOColor(1, 1, 1);
        public static DYMOColor Transparent => new DYMOColor(0, 0, 0, 0);
        /// <summary>The ink colour of a plain label.</summary>
        public static DYMOColor LabelBlack => new DYMOColor(0, 0, 0);
        /// <summary>The maker's blue.</summary>
        public static DYMOColor DymoColor => new DYMOColor(0f, 0.384f, 0.753f);

        // Day-of-the-week label colours.
        public static DYMOColor DowMondayColor => new DYMOColor(0.255f, 0.588f, 0.275f);
        public static DYMOColor DowTuesdayColor => new DYMOColor(0.984f, 0.584f, 0.22f);
        public static DYMOColor DowWednesdayColor => new DYMOColor(0.949f, 0.341f, 0.612f);
        public static DYMOColor DowThursdayColor => new DYMOColor(0.478f, 0.349f, 0.643f);
        public static DYMOColor DowFridayColor => new DYMOColor(0.961f, 0.855f, 0.212f);
        public static DYMOColor DowSaturdayColor => new DYMOColor(0.471f, 0.42f, 0.325f);
        public static DYMOColor DowSundayColor => new DYMOColor(0.137f, 0.553f, 0.831f);

        #endregion

        public DYMOColor Clone() => new DYMOColor(R, G, B, A);

        public override bool Equals(object obj) => obj is DYMOColor c && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "A={0} R={1} G={2} B={3}", A, R, G, B);
    }
}
