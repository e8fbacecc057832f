// Stand-in for the printer library's WiFiAvailableNetworkDetails: a wireless network a printer sees.
using System.Net.NetworkInformation;

namespace DYMO.PrinterCommands
{
    public class WiFiAvailableNetworkDetails
    {
        public string SSID { get; set; }

        public PhysicalAddress BSSID { get; set; }

        public EDetailsAuthenticationModeScanResult AuthenticationMode { get; set; }

        public EDetailsEncryptionType EncryptionType { get; set; }

        public byte SignalStrength { get; set; }
    }
}
