// Stand-in for the label engine's ConnectionType: how a printer is connected.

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
