/*
 * Asks whether to disconnect the printer from its current Wi-Fi network and reports the answer
 * through the TaskCompletionSource handed in by the caller. Yes awaits
 * IWiFiConfiguration.DisconnectFromNetwork for the stored SSID and completes the source with its
 * result. No, or any exception during the disconnect, completes it with false. Because completion
 * uses TrySetResult, only the first outcome counts and later ones are dropped. While a disconnect
 * is running, neither command can execute.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Services.Loc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    [Storyboard("DisconnectNetwork", "DisconnectNetwork")]
    public class DisconnectNetworkViewModel : BaseViewModelWithServices
    {
        private readonly IWiFiConfiguration _wifiConfig;
        private readonly TaskCompletionSource<bool> _tcs;
        private readonly string _currentSsid;
        private string _title;
        private string _message;
        private bool _disconnecting;

        private DelegateCommand _yesCommand;
        private DelegateCommand _noCommand;

        public string Title
        {
            get => _title;
            private set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get => _message;
            private set
            {
                _message = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Busy flag for the disconnect. Changing it re-queries CanExecute on both commands so Yes
        /// and No grey out together, and the equality check skips the notifications when the value
        /// does not change.
        /// </summary>
        private bool Disconnecting
        {
            get => _disconnecting;
            set
            {
                if (_disconnecting == value)
                {
                    return;
                }

                _disconnecting = value;
                _yesCommand.RaiseCanExecuteChanged();
                _noCommand.RaiseCanExecuteChanged();
            }
        }

        public DisconnectNetworkViewModel(TaskCompletionSource<bool> tcs, IWiFiConfiguration wifiConfig, string currentSsid)
        {
            _wifiConfig = wifiConfig;
            _tcs = tcs;
            _currentSsid = currentSsid;

            Title = _currentSsid;
            Message = string.Format(PrinterStatusLoc.DisconnectNetworkMessage, _currentSsid);
        }

        public ICommand YesCommand => _yesCommand ?? (_yesCommand = new DelegateCommand(OnYes, OnCanYes));

        private async void OnYes()
        {
            try
            {
                // Guards against a second run while a disconnect is already in progress, in case
                // the command is executed without checking CanExecute first.
                if (Disconnecting)
                {
                    return;
                }

                Disconnecting = true;

                try
                {
                    var result = await _wifiConfig.DisconnectFromNetwork(_currentSsid);

                    _tcs.TrySetResult(result);
                    return;
                }
                finally
                {
                    // Runs before the outer catch, so the flag is cleared whether the disconnect
                    // returned or threw.
                    Disconnecting = false;
                }
            }
            catch
            {
                _tcs.TrySetResult(false);
            }
        }

        private bool OnCanYes()
        {
            return !Disconnecting;
        }

        public ICommand NoCommand => _noCommand ?? (_noCommand = new DelegateCommand(OnNo, OnCanNo));

        private void OnNo()
        {
            _tcs.TrySetResult(false);
        }

        private bool OnCanNo()
        {
            return !Disconnecting;
        }
    }
}
