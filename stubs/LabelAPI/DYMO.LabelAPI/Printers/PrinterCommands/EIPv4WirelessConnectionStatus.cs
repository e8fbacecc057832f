// Stand-in for the printer library's EIPv4WirelessConnectionStatus.

namespace DYMO.PrinterCommands
{
    public enum EIPv4WirelessConnectionStatus
    {
        Connected,
        GotIPAddress,
        NotConnected
    }
}
