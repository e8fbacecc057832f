/*
 * Printer connection status icons: offline, virtual, LAN, Wi-Fi, USB or Bluetooth.
 */
namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public enum PrinterStatusIcon
    {
        Offline,
        Virtual,
        Lan,
        Wifi,
        Usb,
        Bluetooth
    }
}
