// Stand-in for the printer library's WiFiSetup: the wireless network a printer joins.
using System.Net.NetworkInformation;

namespace DYMO.PrinterCommands
{
    public class WiFiSetup
    {
        public string SSID { get; set; }

        public PhysicalAddress BSSID { get; set; }

        public EEncryptionType EncryptionType { get; set; }

        public EAuthenticationModeSetupCommand AuthenticationMode { get; set; }

        public Method8021X Method8021X { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
