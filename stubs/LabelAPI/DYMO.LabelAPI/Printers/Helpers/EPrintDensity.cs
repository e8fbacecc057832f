// Stand-in for the label engine's EPrintDensity: the print darkness of a job.

namespace DYMO.LabelAPI.Helpers
{
    public enum EPrintDensity
    {
        Normal
    }
}
