// Stand-in for the label engine's brushes (see stubs/README.md).
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>Base of the brushes.</summary>
    public abstract class DYMOBrush : IDYMOBrush
    {
        public abstract IDYMOBrush Clone();
    }

    /// <summary>A brush of one colour.</summary>
    public class DYMOSolidColorBrush : DYMOBrush
    {
        public DYMOColor Color { get; set; }

        public DYMOSolidColorBrush() : this(DYMOColor.Black) { }

        public DYMOSolidColorBrush(DYMOColor color)
        {
            Color = color;
        }

        public override IDYMOBrush Clone() => new DYMOSolidColorBrush(Color?.Clone());

        public override bool Equals(object obj) => obj is DYMOSolidColorBrush b && Equals(b.Color, Color);
        public override int GetHashCode() => Color?.GetHashCode() ?? 0;
    }

    /// <summary>Ready-made brushes.</summary>
    public static class Brushes
    {
        public static DYMOSolidColorBrush Transparent => new DYMOSolidColorBrush(DYMOColor.Transparent);
        public static DYMOSolidColorBrush Black => new DYMOSolidColorBrush(DYMOColor.Black);
    }
}
