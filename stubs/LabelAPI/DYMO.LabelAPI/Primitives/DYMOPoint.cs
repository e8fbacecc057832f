// Stand-in for the label engine's point (see stubs/README.md).
namespace DYMO.LabelAPI
{
    /// <summary>A point in label units (inches, floats).</summary>
    public class DYMOPoint
    {
        public float X { get; set; }
        public float Y { get; set; }

        public DYMOPoint() { }

        public DYMOPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static DYMOPoint operator +(DYMOPoint a, DYMOPoint b) => new DYMOPoint(a.X + b.X, a.Y + b.Y);
        public static DYMOPoint operator -(DYMOPoint a, DYMOPoint b) => new DYMOPoint(a.X - b.X, a.Y - b.Y);

        public static DYMOPoint operator *(DYMOPoint a, double f) => new DYMOPoint((float)(a.X * f), (float)(a.Y * f));

        public override bool Equals(object obj) => obj is DYMOPoint p && p.X == X && p.Y == Y;
        public override int GetHashCode() => (X, Y).GetHashCode();
        public override string ToString() => $"{X},{Y}";
    }
}
