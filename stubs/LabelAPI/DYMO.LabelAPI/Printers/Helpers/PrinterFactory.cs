// Stand-in for the label engine's PrinterFactory: the printers the printers settings file lists.
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Resources.Localization;

namespace DYMO.LabelAPI.Helpers
{
    public class PrinterFactory
    {
        #region fields

        private readonly object _lock = new object();

        private List<IPrinter> _printers = new List<IPrinter>();

        #endregion

        #region properties

        public static PrinterFactory Instance { get; } = new PrinterFactory();

        public IEnumerable<IPrinter> Printers => _printers;

        #endregion

        #region events

        /// <summary>
        /// Raised for each printer newly listed.
        /// </summary>
        public event EventHandler<IPrinter> PrinterFound;

        #endregion

        #region methods

        public void Initialize() => RefreshPrinters(false);

        /// <summary>
        /// Reads the settings file again: printers no longer listed are dropped, those still
        /// listed keep their objects and take the file's state, new ones are added and reported.
        /// </summary>
        /// <param name="sendAnalytics">Usage data is not sent from here.</param>
        public void RefreshPrinters(bool sendAnalytics)
        {
            var found = new List<IPrinter>();
            lock (_lock)
            {
                var printers = new List<IPrinter>();
                var entries = PrintersFile.Load().Printers;
                // With no printer listed, a virtual LabelWriter Wireless (never connected) stands in.
                if (entries.Count == 0)
                    entries.Add(new PrinterEntry { Name = PrinterStatusLoc.LWWVirtualName, DriverName = "DYMO LabelWriter Wireless", Model = "LabelWriterWireless", Family = EPrinterFamily.LabelWriter, Connection = ConnectionType.WiFi, Connected = false });
                foreach (PrinterEntry entry in entries)
                {
                    IPrinter printer = _printers.FirstOrDefault(p => p.Name == entry.Name);
                    if (printer == null)
                    {
                        printer = new Printer(entry);
                        found.Add(printer);
                    }
                    else
                    {
                        ((BaseLegacyPrinterCommunication)printer.PrinterCommunication).Update(entry);
                    }
                    printers.Add(printer);
                }
                _printers = printers;
            }

            foreach (IPrinter printer in found)
                PrinterFound?.Invoke(this, printer);
        }

        #endregion
    }
}
