// Stand-in for the label engine's IWiFiConfiguration: the wireless network settings of a printer.
using System.Collections.Generic;
using System.Threading.Tasks;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IWiFiConfiguration
    {
        Task<WiFiSetup> GetWiFiSetup();

        Task<NetworkConfiguration> GetWiFiNetworkConfiguration();

        Task<WiFiStatus> GetWiFiStatus();

        Task<IEnumerable<WiFiAvailableNetworkDetails>> GetAvailableNetworks();

        Task<bool> ConnectToWiFiNetwork(WiFiSetup setup, NetworkConfiguration configuration, string pathCaCertificate, string pathUserCertificate, string pathUserCertificateKey);

        Task<bool> ConnectByWps(string pin);

        Task<bool> DisconnectFromNetwork(string ssid);
    }
}
