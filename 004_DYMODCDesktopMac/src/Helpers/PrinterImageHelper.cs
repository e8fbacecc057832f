using AppKit;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.Mac.Helpers
{
    /// <summary>
    /// Names of the printer, connection and battery images, taken from the printer view models
    /// that decide which icon a printer shows.
    /// </summary>
    public static class PrinterImageHelper
    {
        private const string DisconnectedImageName = "disconnected-14";

        /// <summary>
        /// The picture of the printer's model (see PrinterIconHelper.GetIcon).
        /// </summary>
        public static string ImageName(IPrinter printer, bool combineTwin, bool isLarge)
        {
            return PrinterIconImageName(printer.GetIcon(combineTwin), isLarge);
        }

        public static NSImage PrinterIconToNsImage(PrinterIcon icon, bool isLarge)
        {
            return NSImage.ImageNamed(PrinterIconImageName(icon, isLarge));
        }

        /// <summary>
        /// The connection image of the printer's status icon; no printer shows as disconnected.
        /// </summary>
        public static string ConnectionImageName(IPrinter printer)
        {
            if (printer == null)
            {
                return DisconnectedImageName;
            }

            using (var info = new PrinterInfoViewModel(printer))
            {
                switch (info.ConnectionInfo.StatusIcon)
                {
                    case PrinterStatusIcon.Virtual:
                        return "printer-14";
                    case PrinterStatusIcon.Lan:
                        return "lan-14";
                    case PrinterStatusIcon.Wifi:
                        return "wifi-14";
                    case PrinterStatusIcon.Usb:
                        return "usb-14";
                    case PrinterStatusIcon.Bluetooth:
                        return "bluetooth-14";
                    default:
                        return DisconnectedImageName;
                }
            }
        }

        /// <summary>
        /// Connected, disconnected or virtual, as the printer panel words it; empty for no printer.
        /// </summary>
        public static string ConnectionStatusString(IPrinter printer)
        {
            if (printer == null)
            {
                return string.Empty;
            }

            using (var info = new PrinterInfoViewModel(printer))
            {
                return info.ConnectionInfo.ConnectionStatus;
            }
        }

        /// <summary>
        /// "battery-N-14" for the level in tens, or the charging image.
        /// </summary>
        public static string BatteryImageName(IBattery battery)
        {
            using (var info = new BatteryInfoViewModel(battery, battery != null, battery as IPrinterInfo))
            {
                return info.Status == BatteryStatusIcon.Charging ? "battery-charging-14" : $"battery-{(int)info.Status}-14";
            }
        }

        private static string PrinterIconImageName(PrinterIcon icon, bool isLarge)
        {
            return $"{icon}-{(isLarge ? "large" : "small")}";
        }
    }
}
