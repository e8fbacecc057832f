// Stand-in for the label engine's size (see stubs/README.md).
namespace DYMO.LabelAPI
{
    /// <summary>A size in label units (inches, floats).</summary>
    public class DYMOSize
    {
        public float Width { get; set; }
        public float Height { get; set; }

        public DYMOSize() { }

        public DYMOSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public static DYMOSize operator *(DYMOSize a, float f) => new DYMOSize(a.Width * f, a.Height * f);

        public override bool Equals(object obj) => obj is DYMOSize s && s.Width == Width && s.Height == Height;
        public override int GetHashCode() => (Width, Height).GetHashCode();
        public override string ToString() => $"{Width},{Height}";
    }
}
