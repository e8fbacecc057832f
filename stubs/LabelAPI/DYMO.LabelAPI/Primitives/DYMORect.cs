// Stand-in for the label engine's rectangle (see stubs/README.md).
namespace DYMO.LabelAPI
{
    /// <summary>A rectangle in label units: location (top left) and size.</summary>
    public class DYMORect
    {
        public DYMOPoint Location { get; set; } = new DYMOPoint();
        public DYMOSize Size { get; set; } = new DYMOSize();

        public DYMORect() { }

        public DYMORect(DYMOPoint location, DYMOSize size)
        {
            Location = location;
            Size = size;
        }

        public DYMORect(DYMOSize size) : this(new DYMOPoint(), size) { }

        public DYMORect(float x, float y, float width, float height) : this(new DYMOPoint(x, y), new DYMOSize(width, height)) { }

        public float X => Location.X;
        public float Y => Location.Y;
        public float Left => Location.X;
        public float Top => Location.Y;
        public float Width => Size.Width;
        public float Height => Size.Height;
        public float Right => Location.X + Size.Width;
        public float Bottom => Location.Y + Size.Height;

        public bool Contains(DYMOPoint p) => p.X >= Left && p.X <= Right && p.Y >= Top && p.Y <= Bottom;

        /// <summary>The smallest rectangle holding both.</summary>
        public DYMORect Union(DYMORect other)
        {
            float l = System.Math.Min(Left, other.Left), t = System.Math.Min(Top, other.Top);
            return new DYMORect(l, t, System.Math.Max(Right, other.Right) - l, System.Math.Max(Bottom, other.Bottom) - t);
        }

        public static DYMORect operator *(DYMORect r, float f) => new DYMORect(r.Location * f, r.Size * f);

        public override bool Equals(object obj) => obj is DYMORect r && Equals(r.Location, Location) && Equals(r.Size, Size);
        public override int GetHashCode() => (Location, Size).GetHashCode();
        public override string ToString() => $"{Location},{Size}";
    }
}
