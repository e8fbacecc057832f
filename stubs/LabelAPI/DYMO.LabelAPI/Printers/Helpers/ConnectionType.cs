// Stand-in for the label engine's ConnectionType (printer library).

namespace DYMO.LabelAPI.Helpers
{
    public enum ConnectionType
    {
        Undefined,
        USB,
        Network,
        WiFi,
        Wireless,
        Bluetooth
    }
}
