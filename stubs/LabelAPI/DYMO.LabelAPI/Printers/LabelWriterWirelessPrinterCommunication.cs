// Stand-in for the label engine's LabelWriter Wireless communication: the network settings of a wireless printer, read from and written to the printers settings file.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using DYMO.LabelAPI.Printers.Firmware;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Printers
{
    /// <summary>
    /// Network is the printer's IP settings, WiFi the network it is on, AvailableNetworks the
    /// networks it sees. Joining a network it sees makes that its WiFi. It reports no roll.
    /// </summary>
    public class LabelWriterWirelessPrinterCommunication : BaseLegacyPrinterCommunication, ISupportFirmwareManagement, ILANConfiguration, IWiFiConfiguration, IAPMode
    {
        private FirmwarePrinterManager _firmwarePrinterManager;

        #region constructors

        public LabelWriterWirelessPrinterCommunication(PrinterEntry entry) : base(entry)
        {
        }

        #endregion

        #region ILANConfiguration

        public Task<NetworkConfiguration> GetLANConfiguration()
        {
            CheckConnected();
            NetworkEntry network = Entry.Network ?? new NetworkEntry();
            return Task.FromResult(new NetworkConfiguration
            {
                NetworkEnabled = network.Enabled,
                IPv4DHCPEnabled = network.Dhcp,
                IPv4Address = Address(network.Address),
                IPv4SubnetMask = Address(network.SubnetMask),
                IPv4DefaultGateway = Address(network.Gateway),
                IPAddressingMode = network.AddressingMode
            });
        }

        public Task<bool> SetLANConfiguration(NetworkConfiguration configuration)
        {
            CheckConnected();
            Entry.Network = new NetworkEntry
            {
                Enabled = configuration.NetworkEnabled,
                Dhcp = configuration.IPv4DHCPEnabled,
                Address = configuration.IPv4Address?.ToString(),
                SubnetMask = configuration.IPv4SubnetMask?.ToString(),
                Gateway = configuration.IPv4DefaultGateway?.ToString(),
                AddressingMode = configuration.IPAddressingMode
            };
            Save();
            return Task.FromResult(true);
        }

        #endregion

        #region IWiFiConfiguration

        public Task<WiFiSetup> GetWiFiSetup()
        {
            CheckConnected();
            // A printer on no network reports an empty setup, from which it can join one.
            WiFiEntry wifi = Entry.WiFi ?? new WiFiEntry();
            return Task.FromResult(new WiFiSetup { SSID = wifi.SSID, BSSID = Mac(wifi.BSSID), UserName = wifi.UserName });
        }

        public Task<NetworkConfiguration> GetWiFiNetworkConfiguration() => GetLANConfiguration();

        public Task<WiFiStatus> GetWiFiStatus()
        {
            CheckConnected();
            WiFiEntry wifi = Entry.WiFi;
            return Task.FromResult(new WiFiStatus
            {
                SSID = wifi?.SSID,
                BSSID = Mac(wifi?.BSSID),
                IPv4WirelessConnectionStatus = wifi == null ? EIPv4WirelessConnectionStatus.NotConnected : EIPv4WirelessConnectionStatus.Connected
            });
        }

        public Task<IEnumerable<WiFiAvailableNetworkDetails>> GetAvailableNetworks()
        {
            CheckConnected();
            return Task.FromResult((Entry.AvailableNetworks ?? new List<WiFiEntry>()).Select(n => new WiFiAvailableNetworkDetails
            {
                SSID = n.SSID,
                BSSID = Mac(n.BSSID),
                AuthenticationMode = n.Security,
                EncryptionType = n.Encryption,
                SignalStrength = n.SignalStrength
            }).ToList().AsEnumerable());
        }

        /// <summary>
        /// Joins a network the printer sees, with the given IP settings; false for any other.
        /// </summary>
        public async Task<bool> ConnectToWiFiNetwork(WiFiSetup setup, NetworkConfiguration configuration, string pathCaCertificate, string pathUserCertificate, string pathUserCertificateKey)
        {
            CheckConnected();
            WiFiEntry network = Entry.AvailableNetworks?.FirstOrDefault(n => n.SSID == setup.SSID);
            if (network == null)
                return false;
            await SetLANConfiguration(configuration);
            Entry.WiFi = new WiFiEntry { SSID = network.SSID, BSSID = network.BSSID, Security = network.Security, Encryption = network.Encryption, SignalStrength = network.SignalStrength, UserName = setup.UserName };
            Save();
            return true;
        }

        /// <summary>
        /// There is no access point to answer a push-button request here.
        /// </summary>
        public Task<bool> ConnectByWps(string pin) => Task.FromResult(false);

        public Task<bool> DisconnectFromNetwork(string ssid)
        {
            CheckConnected();
            Entry.WiFi = null;
            Save();
            return Task.FromResult(true);
        }

        #endregion

        #region IAPMode

        /// <summary>The mode comes back a moment later, as a device answers over the network.</summary>
        public async Task<EAPMode?> GetAPMode()
        {
            CheckConnected();
            await Task.Delay(250);
            return Entry.APMode;
        }

        public Task<EAPMode?> SetAPMode(EAPMode mode)
        {
            CheckConnected();
            Entry.APMode = mode;
            Save();
            return Task.FromResult<EAPMode?>(mode);
        }

        #endregion

        #region methods

        public IFirmwarePrinterManager GetFirmwarePrinterManager() => _firmwarePrinterManager ??= new FirmwarePrinterManager(this);

        protected override void OnEntryChanged(PrinterEntry old, PrinterEntry fresh)
        {
            base.OnEntryChanged(old, fresh);
            _firmwarePrinterManager?.OnEntryChanged(old, fresh);
        }

        private static IPAddress Address(string address) => address == null ? null : IPAddress.Parse(address);

        private static PhysicalAddress Mac(string address) => address == null ? null : PhysicalAddress.Parse(address);

        #endregion
    }
}
