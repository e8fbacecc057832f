/*
 * Reports how a printer is reached, as a localized connected/disconnected/virtual text and a
 * status icon chosen by connection type. A printer without hasIPrint or without a printer-info
 * source is treated as virtual and subscribes to nothing. For a real printer, the
 * connection-changed handler re-raises notifications for both properties, and they recompute from
 * the printer on each read. Dispose detaches that handler under the same condition used to attach
 * it.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using System;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
#nullable enable
    public class ConnectionInfoViewModel : BaseViewModel, IDisposable
    {
        #region Fields
        /// <summary>
        /// False marks the printer as virtual; that state, or a null printer info, turns off all
        /// live status.
        /// </summary>
        private readonly bool _hasIPrint;
        private readonly IPrinterInfo? _printerInfo;
        private readonly LabelAPI.IPrinterConnectionType? _printerConnectionType;
        /// <summary>
        /// Driver and printer names are used only by the legacy icon rules in StatusIcon.
        /// </summary>
        private readonly string _driverName;
        private readonly string _printerName;

        #endregion //Fields

        #region Constructors

        internal ConnectionInfoViewModel(LabelAPI.Helpers.IPrinterInfo? printerInfo, bool hasIPrint, LabelAPI.IPrinterConnectionType? printerConnectionType, string driverName, string printerName)
        {
            _hasIPrint = hasIPrint;
            _printerConnectionType = printerConnectionType;
            _driverName = driverName;
            _printerName = printerName;
            _printerInfo = printerInfo;

            // Dispose uses this same condition, so the handler is removed only where it was added.
            if (_hasIPrint && _printerInfo != null)
                _printerInfo.IsConnectedChanged += OnConnectedChanged;
        }

    #endregion //Constructors

        #region Properties

        public string ConnectionStatus
        {
            get
            {
                // The virtual check comes before the connection check, so a virtual printer never
                // shows Disconnected.
                return _hasIPrint && _printerInfo != null
                    ? (_printerInfo.IsConnected == false ? PrinterSelectionLoc.Disconnected : PrinterSelectionLoc.Connected)
                    : PrinterSelectionLoc.Virtual;
            }
        }

        public PrinterStatusIcon StatusIcon
        {
            get
            {
                // Virtual and offline checks come before the connection type, so a disconnected
                // USB printer shows Offline rather than Usb.
                if (_hasIPrint == false || _printerInfo == null)
                    return PrinterStatusIcon.Virtual;
                if (_printerInfo.IsConnected == false)
                    return PrinterStatusIcon.Offline;

                // The reported connection type wins when it exists. Wireless and WiFi both map to
                // Wifi, and Undefined or any unlisted value falls back to Virtual. Only when no
                // type is reported do the name-based legacy rules below apply.
                ConnectionType? connectionType = _printerConnectionType?.ConnectionType;
                if (connectionType != null)
                {
                    switch (connectionType)
                    {
                        case ConnectionType.Undefined: return PrinterStatusIcon.Virtual;
                        case ConnectionType.Wireless: return PrinterStatusIcon.Wifi;
                        case ConnectionType.WiFi: return PrinterStatusIcon.Wifi;
                        case ConnectionType.Network: return PrinterStatusIcon.Lan;
                        case ConnectionType.USB: return PrinterStatusIcon.Usb;
                        case ConnectionType.Bluetooth: return PrinterStatusIcon.Bluetooth;
                        default: return PrinterStatusIcon.Virtual;
                    }
                }

                //for legacy printers that doesn't have IPrinterConnectionType semantics 
                // we use this convention:
                // if the printer is not an IP printer it's USB
                // if it is an IP printer : MobileLabeler is Bluetooth, printers ending with 'E' are LAN, all others are WiFi
                if (_printerInfo.IsNetworkPrinter == false)
                    return PrinterStatusIcon.Usb;
                else if (_driverName == "DYMO MobileLabeler")
                    return PrinterStatusIcon.Bluetooth;
                else if (_printerName.EndsWith('E'))
                    return PrinterStatusIcon.Lan;
                else
                    return PrinterStatusIcon.Wifi;
            }
        }

        #endregion // Properties

        #region Private

        /// <summary>
        /// The bool argument is ignored; both properties read the printer again when the bindings
        /// refresh.
        /// </summary>
        private void OnConnectedChanged(object? sender, bool e)
        {
            OnPropertyChanged(nameof(ConnectionStatus));
            OnPropertyChanged(nameof(StatusIcon));
        }

        #endregion // Private

        #region IDisposable

        public void Dispose()
        {
            // Same condition as in the constructor.
            if (_hasIPrint && _printerInfo != null)
                _printerInfo.IsConnectedChanged -= OnConnectedChanged;

            GC.SuppressFinalize(this);
        }

        #endregion
    }
#nullable restore
}
