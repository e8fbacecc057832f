// Stand-in for the label engine's RoundRectParameter: the rounded corners of a text background.
namespace DYMO.LabelAPI
{
    public class RoundRectParameter
    {
        public bool NeedsRounding { get; set; }
        public float RadiusX { get; set; }
        public float RadiusY { get; set; }
    }
}
