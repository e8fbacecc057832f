// Stand-in for the label engine's EBTDiscoverablity: how a Bluetooth printer can be found.

namespace DYMO.LabelAPI.Public.Interfaces
{
    public enum EBTDiscoverablity
    {
        NoDiscoverability,
        Limited,
        General
    }
}
