/*
 * Shows and edits the printer's wired network settings, reading them once on creation and writing
 * them back on Save. The constructor starts Init on the thread pool, and Init fills
 * LANConfiguration with retries, cancelling the page if nothing could be read. Save sends
 * LANConfiguration through ILANConfiguration and on success completes the shared
 * TaskCompletionSource with true; on failure it sets HasError and leaves the task uncompleted.
 * Cancel completes it with false, and TrySetResult keeps only the first outcome. Both the load and
 * the save keep the busy flags up for at least two seconds.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Services.Loc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    [Storyboard("LANConfiguration", "LANConfiguration")]
    public class LANConfigurationViewModel : BaseViewModelWithServices, INetworkConfigurationPage
    {
        private TaskCompletionSource<bool> _tcs;
        private ILANConfiguration _lanConfigPrinterComm;

        private DelegateCommand _saveCommand;
        private DelegateCommand _cancelCommand;

        private NetworkConfiguration _lanConfiguration;
        private bool _isLoading;
        private bool _isSettingConfiguration;
        private bool _hasError;

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(OnSave, CanSave));

        /// <summary>
        /// The busy flags are cleared in finally, and an exception from the save is caught and
        /// shown as the error state.
        /// </summary>
        private async void OnSave()
        {
            HasError = false;
            IsLoading = true;
            IsSettingConfiguration = true;
            bool status = false;

            try
            {
                // The write and a two-second delay run side by side, so the busy state lasts at
                // least two seconds even when the printer answers at once. If the write throws,
                // WhenAll rethrows and the catch below reports failure.
                var t1 = _lanConfigPrinterComm.SetLANConfiguration(LANConfiguration);
                var t2 = Task.Delay(2000);
                await Task.WhenAll(t1, t2);
                status = t1.Result;
            }
            catch (Exception)
            {
                status = false;
            }
            finally
            {
                IsSettingConfiguration = false;
                IsLoading = false;
            }

            if (status == true)
            {
                // TrySetResult does nothing if the source was already completed, for example by
                // Cancel during the save.
                _tcs.TrySetResult(true);
            }
            else
            {
                HasError = true;
            }
        }

        private bool CanSave()
        {
            if (LANConfiguration != null && !LANConfiguration.IPv4DHCPEnabled)
            {
                if (LANConfiguration.IPv4Address == null || LANConfiguration.IPv4DefaultGateway == null || LANConfiguration.IPv4SubnetMask == null)
                {
                    return false;
                }

                // The byte order of the conversion does not matter here, because all three values
                // are converted the same way and are only compared after masking.
                uint address = BitConverter.ToUInt32(LANConfiguration.IPv4Address.GetAddressBytes(), 0);
                uint gateway = BitConverter.ToUInt32(LANConfiguration.IPv4DefaultGateway.GetAddressBytes(), 0);
                uint subnetMask = BitConverter.ToUInt32(LANConfiguration.IPv4SubnetMask.GetAddressBytes(), 0);

                uint addressNetwork = subnetMask & address;
                uint gatewayNetwork = subnetMask & gateway;

                if (addressNetwork != gatewayNetwork)
                {
                    return false;
                }
            }

            return true;
        }

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

        private void OnCancel()
        {
            _tcs.TrySetResult(false);
        }

        public NetworkConfiguration LANConfiguration
        {
            get => _lanConfiguration;
            set
            {
                _lanConfiguration = value;
                OnPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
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

        public bool HasError
        {
            get => _hasError;
            set
            {
                _hasError = value;
                OnPropertyChanged();
            }
        }

        public string Title => PrinterStatusLoc.ConfigureNetwork;

        public bool DisplaySubView => false;

        public LANConfigurationViewModel(TaskCompletionSource<bool> tcs, ILANConfiguration lanConfig)
        {
            _tcs = tcs;
            _lanConfigPrinterComm = lanConfig;
            Task.Run(Init);
        }

        private async Task Init()
        {
            // Started before the reads so the loading state lasts at least two seconds in total;
            // it is awaited in finally.
            var t2 = Task.Delay(2000);

            try
            {
                IsLoading = true;
                IsSettingConfiguration = true;
                int attempts = 0;

                // Makes up to three reads. An InvalidOperationException moves on to the next
                // attempt, while an IndexOutOfRangeException cancels the page at once.
                do
                {
                    try
                    {
                        LANConfiguration = await _lanConfigPrinterComm.GetLANConfiguration();
                        break;
                    }
                    catch (InvalidOperationException log)
                    {
                        log.ToString();
                    }
                    catch (IndexOutOfRangeException)
                    {
                        CancelCommand.Execute(null);
                        return;
                    }

                    attempts++;
                } while (attempts < 3);

                // All three attempts failed, so the page closes with a false result.
                if (LANConfiguration == null)
                {
                    CancelCommand.Execute(null);
                }
            }
            finally
            {
                await t2;
                IsSettingConfiguration = false;
                IsLoading = false;
            }
        }
    }
}
