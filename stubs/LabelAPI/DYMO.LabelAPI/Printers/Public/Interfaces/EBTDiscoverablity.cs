// Stand-in for the label engine's EBTDiscoverablity (printer library).

namespace DYMO.LabelAPI.Public.Interfaces
{
    public enum EBTDiscoverablity
    {
        NoDiscoverability,
        Limited,
        General
    }
}
