// Stand-in for the printer library's WiFiStatus: the wireless network a printer is on.
using System.Net.NetworkInformation;

namespace DYMO.PrinterCommands
{
    public class WiFiStatus
    {
        public string SSID { get; set; }

        public PhysicalAddress BSSID { get; set; }

        public EIPv4WirelessConnectionStatus IPv4WirelessConnectionStatus { get; set; }
    }
}
