// Stand-in for the label engine's resolution (see stubs/README.md).
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>A resolution: dots per inch and scale (1 when not given).</summary>
    public class Resolution : IResolution
    {
        /// <summary>The resolution of a plain screen: on the Mac, its 72 points to the inch, as the screen helper reports.</summary>
        public const float DEFAULT_DPI = 72;

        public float DPI { get; set; }
        public float Scale { get; set; }

        public Resolution() : this(DEFAULT_DPI) { }

        public Resolution(float dpi, float scale = 1)
        {
            DPI = dpi;
            Scale = scale;
        }

        public override bool Equals(object obj) => obj is IResolution r && r.DPI == DPI && r.Scale == Scale;
        public override int GetHashCode() => (DPI, Scale).GetHashCode();
    }
}
