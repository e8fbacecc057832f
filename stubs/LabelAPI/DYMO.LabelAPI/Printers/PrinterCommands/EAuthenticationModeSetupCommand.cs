// Stand-in for the printer library's EAuthenticationModeSetupCommand.

namespace DYMO.PrinterCommands
{
    public enum EAuthenticationModeSetupCommand
    {
        Open,
        WPA_PSK,
        WPA2_PSK,
        WPA3_PSK,
        WPA_802_1x,
        WPA2_802_1x,
        WPA3_802_1x
    }
}
