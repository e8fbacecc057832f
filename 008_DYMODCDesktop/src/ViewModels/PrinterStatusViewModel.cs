/*
 * Backs a printer status dialog: it shows the printer's errors and a model-specific settings view,
 * offers network configuration and Wi-Fi disconnect, and hosts firmware version and update views.
 * Capabilities are found by casting the printer's PrinterCommunication object to optional
 * interfaces, and each missing one counts as off. Connection events update private flags, which
 * recompute whether network configuration is enabled and visible. Configure and disconnect each
 * show a panel in SecondaryContent and wait on a TaskCompletionSource that the panel completes,
 * then re-query the Wi-Fi status. Closing is blocked during a firmware install, and Dispose
 * unhooks every event this class attached.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Common;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.ViewModels.LabelWriterLabelSettings;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using System.Windows;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("PrinterStatus", "PrinterStatusDialog")]
    public class PrinterStatusViewModel: BaseViewModelWithServices, IDisposable
    {
        /// <summary>
        /// SSID the printer last reported being connected to, or null; filled by
        /// UpdateWifiConnectionInfoAsync and handed to the disconnect dialog.
        /// </summary>
        private string _currentSSID;
        /// <summary>
        /// Latest Wi-Fi status query; the disconnect command awaits it so it works from a finished
        /// SSID lookup.
        /// </summary>
        private Task _updateWifiConnectionInfoTask;
        #region Commands
        private bool _canClose = true;
        #region CloseCommand
        private DelegateCommand _closeCommand;
        public ICommand CloseCommand
        {
            get 
            { 
                return _closeCommand ?? (_closeCommand = new DelegateCommand(OnClose, OnCanClose)); 
            }
        }
        /// <summary>
        /// Closes the window, then disposes this view model so printer and firmware events no
        /// longer reach it.
        /// </summary>
        private void OnClose()
        {
            UserInteractionService.CloseActiveWindow(false);
            Dispose();
        }
        private bool OnCanClose()
        {
            return CanClose;
        }
        #endregion
        #region OpenUserGuideCommand
        private DelegateCommand _openUserGuideCommand;
        public ICommand OpenUserGuideCommand
        {
            get 
            { 
                return _openUserGuideCommand ?? 
                    (_openUserGuideCommand = new DelegateCommand(OnOpenUserGuide)); 
            }
        }
        private void OnOpenUserGuide()
        {
            // The URL comes from the guide wrapper chosen for this printer by
            // PrinterUserGuideWrapper.
            ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>().StartProcess(UserGuideWrapper.URL, false);
        }
        #endregion
        #region ConfigureNetworkCommand
        private DelegateCommand _configureNetworkCommand;
        public ICommand ConfigureNetworkCommand
        {
            get
            { 
                return _configureNetworkCommand ?? 
                    (_configureNetworkCommand = new DelegateCommand(OnConfigureNetwork, CanConfigureNetwork)); 
            }
        }
        /// <summary>
        /// The panel's result is ignored; whatever it was, the panel is removed and the Wi-Fi
        /// status is queried again, since the network settings may have changed.
        /// </summary>
        async void OnConfigureNetwork()
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            SecondaryContent = new NetworkConfigurationViewModel(taskCompletionSource, Printer.PrinterCommunication as ILANConfiguration);
            await taskCompletionSource.Task;
            SecondaryContent = null;
            _updateWifiConnectionInfoTask = UpdateWifiConnectionInfoAsync();
        }
        bool CanConfigureNetwork()
        {
            // Off while any panel is shown, so only one panel is open at a time.
            return SecondaryContent == null && IsNetworkConfigureEnabled;
        }
        #endregion
        #region DisconnectFromNetworkCommand
        private DelegateCommand _disconnectFromNetworkCommand;
        public ICommand DisconnectFromNetworkCommand
        {
            get 
            { 
                return _disconnectFromNetworkCommand ?? 
                    (_disconnectFromNetworkCommand = new DelegateCommand(OnDisconnectFromNetwork, CanDisconnectFromNetwork)); 
            }
        }
        async void OnDisconnectFromNetwork()
        {
            // Waits for any running status query so that _currentSSID holds its result before it
            // is passed to the dialog.
            await _updateWifiConnectionInfoTask;
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            SecondaryContent = new DisconnectNetworkViewModel(taskCompletionSource, Printer.PrinterCommunication as IWiFiConfiguration, _currentSSID);
            try
            {
                // True from the dialog means the disconnect went through, so the state is cleared
                // at once; the finally block then removes the panel and re-reads the real status
                // whether the dialog succeeded, declined or threw.
                if (await taskCompletionSource.Task)
                {
                    ConnectedToNetwork = false;
                    _currentSSID = null;
                }
            }
            finally
            {
                SecondaryContent = null;
                _updateWifiConnectionInfoTask = UpdateWifiConnectionInfoAsync();
            }
        }
        bool CanDisconnectFromNetwork()
        {
            return SecondaryContent == null && ConnectedToNetwork;
        }
        #endregion
        #endregion
        private IPrinter _printer;
        private BaseViewModel _printerVM;
        /// <summary>
        /// Unsubscribes from the old printer before replacing it and re-reads capability flags
        /// before subscribing to the new one, so handlers never stay attached to a replaced
        /// printer.
        /// </summary>
        public IPrinter Printer
        {
            get { return _printer; }
            private set
            {
                if (_printer is not null)
                {
                    UnsubscribeEvents();
                }
                _printer = value;
                InitPrinterProperties();
                if (_printer is not null)
                {
                    SubscribeEvents();
                }
                OnPropertyChanged("Printer");
            }
        }
        public BaseViewModel PrinterVM
        {
            get { return _printerVM; }
        }
        private string[] _printerErrors;
        public string[] PrinterErrors
        {
            // Null while the printer is not connected, which hides stale errors; the IsConnected
            // setter raises the change for this property.
            get { return IsConnected ? _printerErrors : null; }
            set 
            { 
                _printerErrors = value;
                OnPropertyChanged("PrinterErrors");
            }
        }

        public PrinterUserGuideWrapper UserGuideWrapper
        {
            get 
            {
                return PrinterUserGuideWrapper.GetUserGuideWrapperForPrinter(Printer);
            }
        }




        private object _secondaryContent;
        /// <summary>
        /// Also refreshes the disconnect command, whose availability depends on no panel being
        /// shown.
        /// </summary>
        public object SecondaryContent
        {
            get { return _secondaryContent; }
            set
            {
                _secondaryContent = value;
                this.OnPropertyChanged("SecondaryContent");
                _disconnectFromNetworkCommand?.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Each of the four private flags below recomputes IsNetworkConfigureEnabled when set, and
        /// the IsConnected setter also re-raises PrinterErrors because that getter depends on it.
        /// </summary>
        private bool _isLanConfiguration;
        private bool IsLanConfiguration
        {
            get { return _isLanConfiguration; }
            set
            {
                _isLanConfiguration = value;
                UpdateIsNetworkConfigureEnabled();
            }
        }
        private bool _connected;
        private bool Connected
        {
            get { return _connected; }
            set 
            {
                _connected = value;
                UpdateIsNetworkConfigureEnabled();
            }
        }
        private bool _isConnected;
        private bool IsConnected
        {
            get { return _isConnected; }
            set 
            { 
                _isConnected = value;
                OnPropertyChanged("PrinterErrors");
                UpdateIsNetworkConfigureEnabled();
            }
        }
        private bool _isNetworkPrinter;
        private bool IsNetworkPrinter
        {
            get { return _isNetworkPrinter; }
            set 
            { 
                _isNetworkPrinter = value;
                UpdateIsNetworkConfigureEnabled();
            }
        }

        private bool _isWiFiPrinter;
        public bool IsWiFiPrinter
        {
            get { return _isWiFiPrinter; }
            private set
            {
                // Returning on an unchanged value avoids a redundant notification and visibility
                // recompute.
                if (_isWiFiPrinter == value)
                    return;
                _isWiFiPrinter = value;
                OnPropertyChanged("IsWiFiPrinter");
                UpdateIsNetworkConfigureVisible();
            }
        }
        private bool _connectedToNetwork;
        public bool ConnectedToNetwork
        {
            get { return _connectedToNetwork; }
            set 
            {
                _connectedToNetwork = value;
                OnPropertyChanged("ConnectedToNetwork");
                _disconnectFromNetworkCommand?.RaiseCanExecuteChanged();
            }
        }
        private bool _isNetworkConfigureEnabled;
        public bool IsNetworkConfigureEnabled
        {
            get { return _isNetworkConfigureEnabled; }
            set
            {
                if (_isNetworkConfigureEnabled == value)
                    return;

                _isNetworkConfigureEnabled = value;
                OnPropertyChanged("IsNetworkConfigureEnabled");
                UpdateIsNetworkConfigureVisible();
                // The command is refreshed on the main thread because this setter is also reached
                // from printer event handlers.
                ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(() =>
                {
                    _configureNetworkCommand?.RaiseCanExecuteChanged();
                });
            }
        }
        private bool _isNetworkConfigureVisible;
        public bool IsNetworkConfigureVisible
        {
            get { return _isNetworkConfigureVisible; }
            set
            {
                if (_isNetworkConfigureVisible == value)
                    return;
                _isNetworkConfigureVisible = value;
                OnPropertyChanged("IsNetworkConfigureVisible");
            }
        }

        public FirmwareVersionInfoViewModel FirmwareVersion { get; }
        public FirmwareUpdateViewModel FirmwareUpdateFrame { get; private set; }

        /// <summary>
        /// Set to false while firmware installs, so the dialog cannot be closed mid-install.
        /// </summary>
        private bool CanClose
        {
            get { return _canClose; }
            set
            {
                if (_canClose == value) return;
                _canClose = value;
                _closeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Printer is set first so capability flags and event subscriptions exist before the child
        /// view models are built. PrinterErrors is seeded with the current errors because later
        /// values arrive only through PrinterErrorsChanged. FirmwareVersionInfoViewModel receives
        /// null when the communication object lacks ISupportFirmwareManagement.
        /// </summary>
        public PrinterStatusViewModel(IPrinter printer)
        {
            Printer = printer;
            _printerVM = GetPrinterSettingsVM(printer);
            var printerErrors = Printer.PrinterCommunication as IPrinterError;
            if (printerErrors != null)
            {
                PrinterErrors = printerErrors.Errors;
            }
            _updateWifiConnectionInfoTask = UpdateWifiConnectionInfoAsync();
            FirmwareVersion = new FirmwareVersionInfoViewModel(
                (_printer.PrinterCommunication as ISupportFirmwareManagement)?.GetFirmwarePrinterManager());
            FirmwareUpdateFrame = new FirmwareUpdateViewModel(_printer);
            FirmwareUpdateFrame.InstallStarted += FirmwareUpdateFrameOnInstallStarted;
            FirmwareUpdateFrame.InstallFinished += FirmwareUpdateFrameOnInstallFinished;
        }

        private void InitPrinterProperties()
        {
            // A missing interface counts as false, but if IPrinterInfo is absent, IsConnected and
            // IsNetworkPrinter keep their previous values, which start as false.
            IsWiFiPrinter = Printer?.PrinterCommunication as IWiFiConfiguration != null;
            IsLanConfiguration = Printer?.PrinterCommunication as ILANConfiguration != null;
            IPrinterConnected printerConnected = Printer?.PrinterCommunication as IPrinterConnected;
            Connected = printerConnected != null && printerConnected.Connected;
            IPrinterInfo printerInfo = Printer?.PrinterCommunication as IPrinterInfo;
            if (printerInfo != null)
            {
                IsConnected = printerInfo.IsConnected;
                IsNetworkPrinter = printerInfo.IsNetworkPrinter;
            }
        }
        private void UpdateIsNetworkConfigureEnabled()
        {
            // For example, a connected printer that is not a network printer and has
            // ILANConfiguration gives true; any one of the four changing, such as IsConnected
            // dropping to false, makes it false.
            IsNetworkConfigureEnabled = Connected && IsConnected && !IsNetworkPrinter && IsLanConfiguration;
        }
        private void UpdateIsNetworkConfigureVisible()
        {
            // Any Wi-Fi printer keeps the section visible even while configuration is disabled, so
            // the section shows but its command is off.
            IsNetworkConfigureVisible = IsWiFiPrinter || IsNetworkConfigureEnabled;
        }
        private async Task UpdateWifiConnectionInfoAsync()
        {
            // Reset first so every early return leaves the printer shown as not on a network with
            // no SSID.
            ConnectedToNetwork = false;
            _currentSSID = null;
            IPrinterInfo printerInfo = Printer?.PrinterCommunication as IPrinterInfo;
            if (printerInfo == null || !printerInfo.IsConnected)
                return;

            if (!(Printer?.PrinterCommunication is IWiFiConfiguration wifiConfiguration))
                return;

            try
            {
                // The status call runs on the thread pool; a null status or any IPv4 wireless
                // status other than Connected keeps the reset state.
                WiFiStatus wifiStatus = await Task.Run(wifiConfiguration.GetWiFiStatus);
                if (wifiStatus == null)
                    return;

                if (wifiStatus.IPv4WirelessConnectionStatus != EIPv4WirelessConnectionStatus.Connected)
                    return;
                _currentSSID = wifiStatus.SSID;
                ConnectedToNetwork = true;
            }
            catch (DYMOPrinterCommandException ex )
            {
                // Printer command failures are logged and swallowed, leaving the reset state in
                // place.
                DYMOLog.Error(ex);
            }
        }

        /// <summary>
        /// Hooks only the events whose interfaces the communication object implements;
        /// UnsubscribeEvents repeats the same four casts so each hook is removed from the object it
        /// was added to.
        /// </summary>
        private void SubscribeEvents()
        {
            IPrinterConnected printerConnected = Printer?.PrinterCommunication as IPrinterConnected;
            if (printerConnected != null)
            {
                printerConnected.ConnectionChanged += OnConnectionChanged;
            }
            IPrinterInfo printerInfo = Printer?.PrinterCommunication as IPrinterInfo;
            if (printerInfo != null)
            {
                printerInfo.IsConnectedChanged += OnIsConnectedChanged;
            }
            IPrinterError printerError = Printer?.PrinterCommunication as IPrinterError;
            if (printerError != null)
            {
                printerError.PrinterErrorsChanged += OnPrinterErrorsChanged;
            }
            IRollStatus rollStatus = Printer?.PrinterCommunication as IRollStatus;
            if (rollStatus != null)
            {
                rollStatus.RollStatusChanged += OnRollStatusChanged;
            }
        }
        private void UnsubscribeEvents()
        {
            IPrinterConnected printerConnected = Printer?.PrinterCommunication as IPrinterConnected;
            if (printerConnected != null)
            {
                printerConnected.ConnectionChanged -= OnConnectionChanged;
            }
            IPrinterInfo printerInfo = Printer?.PrinterCommunication as IPrinterInfo;
            if (printerInfo != null)
            {
                printerInfo.IsConnectedChanged -= OnIsConnectedChanged;
            }
            IPrinterError printerError = Printer?.PrinterCommunication as IPrinterError;
            if (printerError != null)
            {
                printerError.PrinterErrorsChanged -= OnPrinterErrorsChanged;
            }
            IRollStatus rollStatus = Printer?.PrinterCommunication as IRollStatus;
            if (rollStatus != null)
            {
                rollStatus.RollStatusChanged -= OnRollStatusChanged;
            }
        }

        /// <summary>
        /// The event's own value is ignored; the state is re-read from the printer, and a missing
        /// IPrinterInfo counts as disconnected.
        /// </summary>
        private void OnIsConnectedChanged(object sender, bool b)
        {
            IPrinterInfo printerInfo = Printer?.PrinterCommunication as IPrinterInfo;
            IsConnected = printerInfo != null && printerInfo.IsConnected;
        }


        private void OnConnectionChanged(object sender, bool b)
        {
            IPrinterConnected printerConnected = Printer?.PrinterCommunication as IPrinterConnected;
            Connected = printerConnected != null && printerConnected.Connected;
        }

        private void OnPrinterErrorsChanged(object sender, string[] e)
        {
            IPrinterError printerError = Printer?.PrinterCommunication as IPrinterError;
            if (printerError != null)
            {
                PrinterErrors = printerError.Errors;
            }
        }

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            // Roll status has no property of its own here, so raising Printer makes bindings on
            // the printer re-read its values.
            OnPropertyChanged("Printer");
        }

        /// <summary>
        /// Checks run in order: Twin Turbo models get their view model even if they report roll
        /// status, and a LabelWriter Wireless that implements IRollStatus gets
        /// RollDetectionStatusViewModel. The wireless check uses the same driver name that
        /// LWWStatusViewModel requires. Any other printer gets null, leaving PrinterVM empty.
        /// </summary>
        private BaseViewModel GetPrinterSettingsVM(IPrinter printer)
        {
            if (printer.DriverName == "DYMO LabelWriter 450 Twin Turbo" ||
                printer.DriverName == "DYMO LabelWriter 550 Twin Turbo")
            {
                return new TwinTurboStatusViewModel(printer);
            }
            else if (printer.PrinterCommunication as IRollStatus != null)
            {
                return new RollDetectionStatusViewModel(printer);
            }
            else if (printer.DriverName == "DYMO LabelWriter Wireless")
            {
                return new LWWStatusViewModel(printer);
            }
            else if (printer.DriverName == "DYMO MobileLabeler")
            {
                return new MLStatusViewModel(printer);
            }
            return null;
        }
        
        private void FirmwareUpdateFrameOnInstallStarted(object sender, EventArgs e)
        {
            CanClose = false;
        }
        private void FirmwareUpdateFrameOnInstallFinished(object sender, EventArgs e)
        {
            CanClose = true;
        }

        #region IDisposable
        /// <summary>
        /// Unhooks printer events, disposes the settings view model when it is disposable along
        /// with the firmware view models, and drops the firmware frame after removing its handlers.
        /// GC.SuppressFinalize keeps the finalizer from running this again.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
            (_printerVM as IDisposable)?.Dispose();
            FirmwareVersion?.Dispose();
            if (FirmwareUpdateFrame != null)
            {
                FirmwareUpdateFrame.InstallStarted -= FirmwareUpdateFrameOnInstallStarted;
                FirmwareUpdateFrame.InstallFinished -= FirmwareUpdateFrameOnInstallFinished;
                FirmwareUpdateFrame.Dispose();
                FirmwareUpdateFrame = null;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the same cleanup when Dispose was never called.
        /// </summary>
        ~PrinterStatusViewModel()
        {
            Dispose();
        }
        #endregion
    }
}
