/*
 * Chooses which network page to show for a printer connection and owns both pages. The Wi-Fi page
 * exists only when the connection object also implements IWiFiConfiguration; otherwise LanOnly
 * stays true, IsLan is forced to true and its setter is ignored. Each page is built lazily on the
 * first read of ActiveViewModel, which starts its printer reads. Both pages share one
 * TaskCompletionSource, so whichever completes it first decides the result.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Services.Loc;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    [Storyboard("NetworkConfiguration", "NetworkConfiguration")]
    public class NetworkConfigurationViewModel : BaseViewModelWithServices
    {
        private readonly Lazy<LANConfigurationViewModel> _lanConfigurationViewModel;
        private readonly Lazy<WiFiConfigurationViewModel> _wifiConfigurationViewModel;

        public bool LanOnly { get; } = true;

        private bool _isLan;

        public bool IsLan
        {
            get => LanOnly || _isLan;
            set
            {
                if (LanOnly)
                {
                    return;
                }

                // Switching also raises ActiveViewModel so the view swaps pages.
                _isLan = value;
                OnPropertyChanged("ActiveViewModel");
                OnPropertyChanged();
            }
        }

        public INetworkConfigurationPage ActiveViewModel => IsLan ? _lanConfigurationViewModel.Value : _wifiConfigurationViewModel.Value;

        public NetworkConfigurationViewModel(TaskCompletionSource<bool> tcs, ILANConfiguration lanConfig)
        {
            {
                _lanConfigurationViewModel = new Lazy<LANConfigurationViewModel>(() => new LANConfigurationViewModel(tcs, lanConfig));

                // check the comm type
                var wifiConfiguration = lanConfig as IWiFiConfiguration;
                if (wifiConfiguration != null)
                {
                    LanOnly = false;
                    _wifiConfigurationViewModel = new Lazy<WiFiConfigurationViewModel>(() => new WiFiConfigurationViewModel(tcs, wifiConfiguration));
                }
            }
        }
    }
}
