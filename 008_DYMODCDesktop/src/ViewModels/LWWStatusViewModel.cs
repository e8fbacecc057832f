/*
 * Shows and changes the access-point mode of one LabelWriter Wireless printer through its IAPMode
 * communication interface. The constructor reads the current mode in the background to fill the
 * IsClientModeOn and IsAPModeOn switches. Each time the UI sets a switch, UpdateAPMode combines
 * both into one EAPMode, sends it and feeds the printer's reply back through SetEAPMode.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Common;

using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;
using DYMO.Application.AllPlatforms.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("LWWStatus", "LWWStatus")]
    public class LWWStatusViewModel : BaseViewModelWithServices 
    {
        #region member variables
        private bool _configEnabled = true;
        private bool _canChangeAPMode = true;
        private IPrinter _printer;
        #endregion

        #region public properties
        
        public bool ConfigEnabled
        {
            get { return _configEnabled; }
            set
            {
                _configEnabled = value;
                OnPropertyChanged("ConfigEnabled");
            }
        }
        
        private bool _canSetAPMode;
        public bool CanSetAPMode
        {
            get { return _canSetAPMode; }
            set
            {
                _canSetAPMode = value;
                OnPropertyChanged("CanSetAPMode");
            }
        }

        public bool CanChangeAPMode
        {
            get { return _canChangeAPMode; }
            set
            {
                _canChangeAPMode = value;
                OnPropertyChanged("CanChangeAPMode");
            }
        }
        private bool _isClientModeON;
        public bool IsClientModeOn
        {
            get { return _isClientModeON; }
            set
            {
                _isClientModeON = value;
                OnPropertyChanged("IsClientModeOn");
                UpdateAPMode();
            }
        }

        private bool _isAPModeOn;
        public bool IsAPModeOn
        {
            get { return _isAPModeOn; }
            set
            {
                _isAPModeOn = value;
                OnPropertyChanged("IsAPModeOn");
                UpdateAPMode();
            }
        }
        #endregion

        public LWWStatusViewModel(IPrinter printer)
        {
            // Only this exact driver name is accepted, so any other printer fails here before any
            // printer call is made.
            if (printer.DriverName != "DYMO LabelWriter Wireless") throw new ArgumentException("Printer is not a LabelWriter Wireless");

            _printer = printer;

            // A null reply turns off both CanSetAPMode and ConfigEnabled and leaves both switches
            // off; otherwise the returned mode fills the switches.
            Task.Run(() => (_printer.PrinterCommunication as IAPMode).GetAPMode()).ContinueWith((p) =>
            {
                if (p.Result == null)
                {
                    CanSetAPMode = false;
                    ConfigEnabled = false;
                    return;
                }
                CanSetAPMode = true;
                SetEAPMode(p.Result.Value);
            });
        }

        /// <summary>
        /// async void, so the setters that call this do not wait. CanChangeAPMode and the wait
        /// cursor show that a request is running, and the finally block restores both even if the
        /// request throws.
        /// </summary>
        private async void UpdateAPMode()
        {
            IWaitCursor waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            waitCursor.ShowWaitCursor();
            try
            {
                CanChangeAPMode = false;

                // The AP switch counts only with client mode on: client and AP on gives
                // ClientAndAccessPointMode, client alone gives ClientMode, and client off gives
                // None whatever the AP switch says.
                EAPMode mode = EAPMode.None;
                if (IsClientModeOn)
                {
                    mode = EAPMode.ClientMode;
                    if (IsAPModeOn)
                        mode = EAPMode.ClientAndAccessPointMode;
                }

                // A null reply leaves the switches as the user set them.
                await Task.Run(() => (_printer.PrinterCommunication as IAPMode).SetAPMode(mode)).ContinueWith((p) =>
                {
                    if (p.Result != null)
                        SetEAPMode(p.Result.Value);
                }); 
            }
            finally
            {
                CanChangeAPMode = true;
                waitCursor.HiedeWaitCursor();
            }
        }

        /// <summary>
        /// Writes the backing fields rather than the properties, because the property setters call
        /// UpdateAPMode and would send the mode straight back to the printer. AccessPointMode sets
        /// only the AP switch, and None clears both.
        /// </summary>
        private void SetEAPMode(EAPMode mode)
        {
            _isClientModeON = mode == EAPMode.ClientMode || mode == EAPMode.ClientAndAccessPointMode;
            _isAPModeOn = mode == EAPMode.AccessPointMode || mode == EAPMode.ClientAndAccessPointMode;
            OnPropertyChanged("IsClientModeOn");
            OnPropertyChanged("IsAPModeOn");
        }
    }
}
