// Stand-in for the label engine's EPrintDensity (printer library).

namespace DYMO.LabelAPI.Helpers
{
    public enum EPrintDensity
    {
        Normal
    }
}
