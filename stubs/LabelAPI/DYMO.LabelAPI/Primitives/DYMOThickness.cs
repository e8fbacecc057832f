// Stand-in for the label engine's thickness (see stubs/README.md).
namespace DYMO.LabelAPI
{
    /// <summary>The widths of the four sides of a margin, in label units (inches, floats).</summary>
    public class DYMOThickness
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }
}
