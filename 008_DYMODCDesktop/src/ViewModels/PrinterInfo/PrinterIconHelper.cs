/*
 * Maps a printer to the icon the info views show, choosing it by exact driver-name text. Most
 * driver names map straight to one icon. An unknown name gets the default icon, and a null printer
 * gets the none icon. The two twin-turbo models instead pick a left, right or combined icon from
 * the roll selection that the printer's communication object reports. The 450 model can also show
 * its combined icon when the caller asks for it and the preference service lists the printer as a
 * both-roll printer.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public static class PrinterIconHelper
    {
        /// <summary>
        /// Extension method. combineTwin only matters on the 450 Twin Turbo branch; every other
        /// driver name ignores it.
        /// </summary>
        public static PrinterIcon GetIcon(this IPrinter printer, bool combineTwin)
        {
            if (printer == null)
                return PrinterIcon.None;

            //  A big switch statement is better than a collection with a lot of cases
            switch (printer.DriverName)
            {
                // Switch matching on strings is exact and case-sensitive, so a driver name that
                // differs only in casing or spacing falls through to Default.
                case "DYMO MobileLabeler":
                    return PrinterIcon.MobileLabeler;
                case "DYMO LabelWriter Wireless":
                    return PrinterIcon.LabelWriterWireless;
                case "DYMO LabelWriter 450":
                    return PrinterIcon.LabelWriter450;
                case "DYMO LabelWriter 450 Turbo":
                    return PrinterIcon.LabelWriter450Turbo;
                case "DYMO LabelWriter 450 Twin Turbo":
                    return GetLabelWriter450TwinTurboIcon(printer, combineTwin);
                case "DYMO LabelManager 500TS":
                    return PrinterIcon.LabelManager500Ts;
                case "DYMO LabelManager Executive 640":
                    return PrinterIcon.LabelManagerExecutive640;
                case "DYMO LabelManager Executive 660":
                    return PrinterIcon.LabelManagerExecutive660;
                case "DYMO LabelManager PnP":
                    return PrinterIcon.LabelManagerPnP;
                case "DYMO LabelWriter 450 DUO Label":
                    return PrinterIcon.LabelWriter450DuoLabel;
                case "DYMO LabelWriter 450 DUO Tape":
                    return PrinterIcon.LabelWriter450DuoTape;
                case "DYMO LabelManager 280":
                    return PrinterIcon.LabelManager280;
                case "DYMO LabelManager 420P":
                    return PrinterIcon.LabelManager420P;
                case "DYMO LabelWriter 4XL":
                    return PrinterIcon.LabelWriter4Xl;
                case "DYMO LabelWriter 550":
                    return PrinterIcon.LabelWriter550;
                case "DYMO LabelWriter 550 Turbo":
                    return PrinterIcon.LabelWriter550Turbo;
                case "DYMO LabelWriter 5XL":
                    return PrinterIcon.LabelWriter5Xl;
                case "DYMO LabelWriter 550 Pro":
                    return PrinterIcon.LabelWriter550Pro;
                case "DYMO LabelWriter 5XL Pro":
                    return PrinterIcon.LabelWriter5XlPro;
                case "DYMO LabelWriter 550 Twin Turbo":
                    return GetLabelWriter550TwinTurboIcon(printer);
                default:
                    return PrinterIcon.Default;
            }
        }

        /// <summary>
        /// The combined icon needs both combineTwin and a preference entry for this printer.
        /// Otherwise a Left selection gives the left icon, and anything else gives the right icon.
        /// That includes a communication object without IRollSelection. Example: combineTwin false
        /// with selection Left gives LabelWriter450TwinTurboLeft.
        /// </summary>
        private static PrinterIcon GetLabelWriter450TwinTurboIcon(IPrinter printer, bool combineTwin)
        {
            // The preference service is resolved from the locator on every call, and the match
            // uses the printer's Name, not its driver name.
            if (combineTwin && ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.BothRollPrinters.Contains(printer.Name))
            {
                return PrinterIcon.LabelWriter450TwinTurbo;
            }

            var rollSelection = printer.PrinterCommunication as IRollSelection;
            if (rollSelection != null && rollSelection.RollSelection == ERollSelection.Left)
            {
                return PrinterIcon.LabelWriter450TwinTurboLeft;
            }

            return PrinterIcon.LabelWriter450TwinTurboRight;
        }

        /// <summary>
        /// Unlike the 450 path, this ignores preferences and uses only the reported selection. No
        /// IRollSelection, or Both, Unknown or NoRoll, gives the combined icon. Left gives the left
        /// icon, and any other value gives the right icon.
        /// </summary>
        private static PrinterIcon GetLabelWriter550TwinTurboIcon(IPrinter printer)
        {
            var printerCommunication = printer.PrinterCommunication;
            if (!(printerCommunication is IRollSelection rollSelectionPrinter))
            {
                return PrinterIcon.LabelWriter550TwinTurbo;
            }

            var rollSelection = rollSelectionPrinter.RollSelection;
            if (rollSelection == ERollSelection.Both
                || rollSelection == ERollSelection.Unknown
                || rollSelection == ERollSelection.NoRoll)
            {
                return PrinterIcon.LabelWriter550TwinTurbo;
            }

            if (rollSelection == ERollSelection.Left)
            {
                return PrinterIcon.LabelWriter550TwinTurboLeft;
            }

            return PrinterIcon.LabelWriter550TwinTurboRight;
        }
    }
}
