// Stand-in for the label engine's EAPMode (printer library).

namespace DYMO.LabelAPI.Public.Interfaces
{
    public enum EAPMode
    {
        None,
        ClientMode,
        AccessPointMode,
        ClientAndAccessPointMode
    }
}
