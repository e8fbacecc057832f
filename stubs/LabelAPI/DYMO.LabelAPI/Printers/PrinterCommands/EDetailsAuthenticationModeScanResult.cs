// Stand-in for the printer library's EDetailsAuthenticationModeScanResult.

namespace DYMO.PrinterCommands
{
    public enum EDetailsAuthenticationModeScanResult
    {
        Open,
        WPA_PSK,
        WPA2_PSK,
        WPA3_PSK,
        WPAWPA2Personal,
        WPA2Personal,
        WPA_802_1x,
        WPA2_802_1x,
        WPA3_802_1x,
        LEAP1xCisco
    }
}
