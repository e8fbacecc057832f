// Stand-in for the label engine's EAPMode: the access-point modes of a wireless printer.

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
