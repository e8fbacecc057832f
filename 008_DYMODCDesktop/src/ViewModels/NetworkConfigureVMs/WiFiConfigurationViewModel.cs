/*
 * Drives the printer's Wi-Fi setup page: it lists nearby networks, shows details of the joined
 * one, opens a join form for any other, and reports through the shared TaskCompletionSource. Init,
 * started from the constructor, reads the setup, the network configuration, the scan list and the
 * status in that order. It cancels the page if the setup, configuration or status comes back null.
 * Besides the list there are three sub-views (the details list, the join form and the connecting
 * state), and DisplaySubView is true while any of them is active. ResetViewState returns to the
 * list, and a successful connect resets and runs Init again to refresh it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Services.Loc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;
using CommandStatus = DYMO.PrinterCommands.CommandStatus;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    [Storyboard("WifiConfiguration", "WifiConfiguration")]
    public class WiFiConfigurationViewModel : BaseViewModelWithServices, INetworkConfigurationPage
    {
        public const int UserNameMaxLength = 64;
        public const int PasswordMaxLength = 64;
        public const int NetworkNameMaxLength = 32;
        public const int WpsPinMaxLength = 6;

        private readonly TaskCompletionSource<bool> _tcs;
        private readonly IWiFiConfiguration _wifiConfig;
        private string _title;

        private bool _isInitializing;
        private bool _useLANConnection;
        private bool _isSettingConfiguration;
        private IEnumerable<AvailableWiFiNetwork> _wifiNetworks;
        private string _currentWiFiNetwork;
        private ConfigureNetworkInfoViewModel _configureNetworkInfoViewModel;
        private bool _isConnecting;
        private bool _hasConnectionError;

        private IEnumerable<NetworkDetailItem> _networkDetailItems;

        private WiFiSetup _currentWiFiSetup;
        private NetworkConfiguration _currentNetworkConfig;

        private DelegateCommand _cancelCommand;
        private DelegateCommand<AvailableWiFiNetwork> _networkClickedCommand;
        private DelegateCommand _backCommand;
        private DelegateCommand _connectCommand;
        private DelegateCommand _addNetworkCommand;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public bool IsInitializing
        {
            get => _isInitializing;
            set
            {
                _isInitializing = value;
                OnPropertyChanged();
            }
        }

        public bool UseLANConnection
        {
            get => _useLANConnection;
            set
            {
                _useLANConnection = value;
                OnPropertyChanged();
            }
        }

        public bool IsSettingConfiguration
        {
            get => _isSettingConfiguration;
            set
            {
                _isSettingConfiguration = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<AvailableWiFiNetwork> WiFiNetworks
        {
            get => _wifiNetworks;
            set
            {
                _wifiNetworks = value;
                OnPropertyChanged();
            }
        }

        public string CurrentWiFiNetwork
        {
            get => _currentWiFiNetwork;
            set
            {
                _currentWiFiNetwork = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this opens or closes the join form, and it also re-raises DisplaySubView because
        /// that value is derived from it.
        /// </summary>
        public ConfigureNetworkInfoViewModel ConfigureNetworkInfoViewModel
        {
            get => _configureNetworkInfoViewModel;
            set
            {
                _configureNetworkInfoViewModel = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(DisplaySubView));
            }
        }

        public bool IsConnecting
        {
            get => _isConnecting;
            set
            {
                _isConnecting = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(DisplaySubView));
            }
        }

        public bool HasConnectionError
        {
            get => _hasConnectionError;
            set
            {
                _hasConnectionError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Derived from three properties, and each of their setters raises a change for this one,
        /// so any new sub-view source must do the same.
        /// </summary>
        public bool DisplaySubView => NetworkDetails != null || ConfigureNetworkInfoViewModel != null || IsConnecting;

        public IEnumerable<NetworkDetailItem> NetworkDetails
        {
            get => _networkDetailItems;
            set
            {
                _networkDetailItems = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(DisplaySubView));
            }
        }

        public WiFiSetup CurrentWiFiSetup
        {
            get => _currentWiFiSetup;
            private set
            {
                _currentWiFiSetup = value;
                OnPropertyChanged();
            }
        }

        public NetworkConfiguration CurrentNetworkConfig
        {
            get => _currentNetworkConfig;
            private set
            {
                _currentNetworkConfig = value;
                OnPropertyChanged();
            }
        }

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

        /// <summary>
        /// Clears the sub-views before completing with false. Init also calls this when the printer
        /// returns no data.
        /// </summary>
        private void OnCancel()
        {
            ResetViewState();
            _tcs.TrySetResult(false);
        }

        public ICommand NetworkClickedCommand => _networkClickedCommand ?? (_networkClickedCommand = new DelegateCommand<AvailableWiFiNetwork>(OnNetworkClicked));

        public ICommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(OnBack));

        private void OnBack()
        {
            ResetViewState();
        }

        public ICommand ConnectCommand => _connectCommand ?? (_connectCommand = new DelegateCommand(OnConnect, CanConnect));

        public ICommand AddNetworkCommand => _addNetworkCommand ?? (_addNetworkCommand = new DelegateCommand(OnAddNetwork, OnCanAddNetwork));

        /// <summary>
        /// Opens an empty join form for a network that is not in the scan list, seeded with the
        /// current configuration. It is only allowed once that configuration has been read.
        /// </summary>
        private void OnAddNetwork()
        {
            ConfigureNetworkInfoViewModel = new ConfigureNetworkInfoViewModel(CurrentNetworkConfig);
            Title = PrinterStatusLoc.ConfigureNetwork;
        }

        private bool OnCanAddNetwork()
        {
            return CurrentNetworkConfig != null;
        }

        public WiFiConfigurationViewModel(TaskCompletionSource<bool> tcs, IWiFiConfiguration wifiConfig)
        {
            _tcs = tcs;
            _wifiConfig = wifiConfig;
            Title = PrinterStatusLoc.ConfigureNetwork;

            // Get setup information - status and available networks   
            Task.Run(Init);
        }

        private async Task<bool> Init()
        {
            try
            {
                IsInitializing = true;

                // Each null answer below cancels the page, which completes the task with false
                // without setting WiFiNetworks.
                CurrentWiFiSetup = await _wifiConfig.GetWiFiSetup();

                if (CurrentWiFiSetup == null)
                {
                    OnCancel();
                    return false;
                }

                CurrentNetworkConfig = await _wifiConfig.GetWiFiNetworkConfiguration();

                if (CurrentNetworkConfig == null)
                {
                    OnCancel();
                    return false;
                }

                // Every scanned network starts as not current. The one whose BSSID matches the
                // status is flagged below, and only when the status says an IP address was
                // obtained.
                var networks = (await _wifiConfig.GetAvailableNetworks()).Select(n => new AvailableWiFiNetwork(false, n)).ToList();
                WiFiStatus status = await _wifiConfig.GetWiFiStatus();

                if (status == null)
                {
                    OnCancel();
                    return false;
                }

                if (status.IPv4WirelessConnectionStatus == EIPv4WirelessConnectionStatus.GotIPAddress)
                {
                    foreach (var network in networks)
                    {
                        if (Equals(network.Details.BSSID, status.BSSID))
                        {
                            network.IsCurrent = true;
                            break;
                        }
                    }
                }

                WiFiNetworks = networks;
                return true;
            }
            catch (DYMOPrinterException ex)
            {
                // Printer errors of these two types are logged and leave WiFiNetworks with
                // whatever it held before. Other exception types are not caught here.
                DYMOLog.Error(ex);
                return false;
            }
            catch (DYMOPrinterCommandException ex)
            {
                DYMOLog.Error(ex);
                return false;
            }
            finally
            {
                // Cleared on every path, including the cancel returns above.
                IsInitializing = false;
            }
        }

        /// <summary>
        /// The joined network opens read-only details, and any other opens the join form pre-filled
        /// with the current configuration and that network. Both paths set the title to the SSID.
        /// </summary>
        private void OnNetworkClicked(AvailableWiFiNetwork network)
        {
            if (network.IsCurrent)
            {
                NetworkDetails = GetDetailsItems(network.Details);
                Title = network.Details.SSID;
            }
            else
            {
                ConfigureNetworkInfoViewModel = new ConfigureNetworkInfoViewModel(CurrentNetworkConfig, network.Details);
                Title = network.Details.SSID;
            }
        }

        /// <summary>
        /// Connects through the join form and then either refreshes or backs out. A false result or
        /// a printer command exception sets HasConnectionError. Success resets to the list and
        /// reruns Init so the new network is marked current. Failure keeps the form open with the
        /// error shown and asks the printer to disconnect, logging any command exception from that
        /// call.
        /// </summary>
        private async void OnConnect()
        {
            try
            {
                // Raises DisplaySubView, so the sub-view stays visible while the connect runs.
                IsConnecting = true;
                bool status = await ConfigureNetworkInfoViewModel.ConnectToNetwork(_wifiConfig);
                HasConnectionError = !status;
            }
            catch (DYMOPrinterCommandException ex)
            {
                HasConnectionError = true;
                DYMOLog.Error(ex);
            }
            finally
            {
                IsConnecting = false;

                if (!HasConnectionError)
                {
                    ResetViewState();
                    await Init();
                }
                else
                {
                    try
                    {
                        await _wifiConfig.DisconnectFromNetwork(string.Empty);
                    }
                    catch (DYMOPrinterCommandException ex)
                    {
                        DYMOLog.Error(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Read whenever the command is queried, so the join form may not exist at that point.
        /// </summary>
        private bool CanConnect()
        {
            // Connect needs an open join form that reports no validation errors.
            if (ConfigureNetworkInfoViewModel == null || ConfigureNetworkInfoViewModel.HasErrors)
            {
                return false;
            }

            if (CurrentNetworkConfig != null && !CurrentNetworkConfig.IPv4DHCPEnabled)
            {
                if (CurrentNetworkConfig.IPv4Address == null || CurrentNetworkConfig.IPv4DefaultGateway == null || CurrentNetworkConfig.IPv4SubnetMask == null)
                {
                    return false;
                }

                uint address = BitConverter.ToUInt32(CurrentNetworkConfig.IPv4Address.GetAddressBytes(), 0);
                uint gateway = BitConverter.ToUInt32(CurrentNetworkConfig.IPv4DefaultGateway.GetAddressBytes(), 0);
                uint subnetMask = BitConverter.ToUInt32(CurrentNetworkConfig.IPv4SubnetMask.GetAddressBytes(), 0);

                uint addressNetwork = subnetMask & address;
                uint gatewayNetwork = subnetMask & gateway;

                if (addressNetwork != gatewayNetwork)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the rows of the details view for the joined network. Security is always listed
        /// and the password only as a fixed mask, while the IP rows come from CurrentNetworkConfig
        /// rather than from the scan entry. An Open network gives five rows, a WPA2Personal one
        /// seven.
        /// </summary>
        private List<NetworkDetailItem> GetDetailsItems(WiFiAvailableNetworkDetails details)
        {
            List<NetworkDetailItem> items = new List<NetworkDetailItem>();
            items.Add(new NetworkDetailItem(PrinterStatusLoc.Security, details.AuthenticationMode.ToString()));

            // These methods require a UserName and Password
            if (details.AuthenticationMode == EDetailsAuthenticationModeScanResult.WPAWPA2Personal
                || details.AuthenticationMode == EDetailsAuthenticationModeScanResult.WPA2Personal
                || details.AuthenticationMode == EDetailsAuthenticationModeScanResult.LEAP1xCisco)
            {
                items.Add(new NetworkDetailItem(PrinterStatusLoc.Identity, CurrentWiFiSetup.UserName));
            }

            if (details.AuthenticationMode != EDetailsAuthenticationModeScanResult.Open)
            {
                items.Add(new NetworkDetailItem(PrinterStatusLoc.Password, "• • • • • • • •"));
            }

            items.Add(new NetworkDetailItem(PrinterStatusLoc.IPType, CurrentNetworkConfig.IPv4DHCPEnabled ? PrinterStatusLoc.Dynamic : PrinterStatusLoc.Static));
            items.Add(new NetworkDetailItem(PrinterStatusLoc.IPAddress, CurrentNetworkConfig.IPv4Address.ToString()));
            items.Add(new NetworkDetailItem(PrinterStatusLoc.SubnetMask, CurrentNetworkConfig.IPv4SubnetMask.ToString()));
            items.Add(new NetworkDetailItem(PrinterStatusLoc.DefaultGateway, CurrentNetworkConfig.IPv4DefaultGateway.ToString()));

            return items;
        }

        /// <summary>
        /// Returns to the network list by clearing both sub-views and any connection error and
        /// restoring the page title. Back, Cancel and a successful connect call it.
        /// </summary>
        private void ResetViewState()
        {
            ConfigureNetworkInfoViewModel = null;
            NetworkDetails = null;
            HasConnectionError = false;
            Title = PrinterStatusLoc.ConfigureNetwork;
        }
    }

    /// <summary>
    /// One scan entry paired with whether the printer is joined to it. IsCurrent is settable
    /// because Init flags the match after creating all entries.
    /// </summary>
    public class AvailableWiFiNetwork
    {
        public bool IsCurrent { get; set; }

        public WiFiAvailableNetworkDetails Details { get; private set; }

        public AvailableWiFiNetwork(bool isCurrent, WiFiAvailableNetworkDetails details)
        {
            IsCurrent = isCurrent;
            Details = details;
        }

        /// <summary>
        /// Ssid and SignalStrength read through to Details for binding.
        /// </summary>
        public string Ssid => Details.SSID;

        public byte SignalStrength => Details.SignalStrength;
    }

    /// <summary>
    /// A label and value row of the read-only details view, fixed at construction.
    /// </summary>
    public class NetworkDetailItem
    {
        public string Title { get; private set; }

        public string Value { get; private set; }

        public NetworkDetailItem(string title, string value)
        {
            Title = title;
            Value = value;
        }
    }
}
