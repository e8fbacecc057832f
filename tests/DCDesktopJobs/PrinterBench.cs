/*
 * Adds a fixed set of printers, one or more per family, to the designer's printers file, and hands
 * a test the matching printer from the printer service. Adding is guarded by a lock and skipped
 * when the file already holds them. The service then picks the added entries up from the file on
 * its own, so the caller polls until the name is listed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;
using DYMO.Tests.DCDesktop;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// Adds a printer of each family to the designer's printers file (after its LabelWriter, which
    /// stays current) and waits until the printer service lists them.
    /// </summary>
    public static class PrinterBench
    {
        /// <summary>
        /// Lock object shared by every caller in this process, so two tests cannot read and rewrite
        /// the printers file at the same time and lose each other's entries.
        /// </summary>
        private static readonly object Writing = new object();

        /// <summary>
        /// Printer entries appended to the file's "Printers" array. "Mobile" is the last of them,
        /// and its presence is the marker that the whole set was already added.
        /// </summary>
        private const string Printers = """
            [
              { "Name": "Twin", "DriverName": "DYMO LabelWriter 550 Twin Turbo", "Model": "LabelWriterTwinTurbo",
                "Roll": { "Sku": "30252", "LabelsRemaining": 120 }, "RightRoll": { "Sku": "30256", "LabelsRemaining": 300 }, "ActiveBay": "Left" },
              { "Name": "Wireless", "DriverName": "DYMO LabelWriter Wireless", "Model": "LabelWriterWireless", "APMode": "ClientMode",
                "Network": { "Dhcp": true, "Address": "192.168.1.50", "SubnetMask": "255.255.255.0", "Gateway": "192.168.1.1" },
                "WiFi": { "SSID": "Office", "BSSID": "00-11-22-33-44-55", "Security": "WPA2_PSK", "Encryption": "AES", "SignalStrength": 70 },
                "AvailableNetworks": [ { "SSID": "Office", "BSSID": "00-11-22-33-44-55", "Security": "WPA2_PSK", "Encryption": "AES", "SignalStrength": 70 },
                                       { "SSID": "Guest", "BSSID": "00-11-22-33-44-66", "Security": "Open", "Encryption": "Open", "SignalStrength": 40 },
                                       { "SSID": "Lab", "BSSID": "00-11-22-33-44-77", "Security": "WPA2_802_1x", "Encryption": "WEP_TKIP", "SignalStrength": 30 } ],
                "Firmware": { "Version": "1.2.3", "AvailableVersion": "1.2.4" } },
              { "Name": "Wi-Fi 550", "DriverName": "DYMO LabelWriter 550", "Connection": "Wireless" },
              { "Name": "FwFail", "DriverName": "DYMO LabelWriter 550", "Firmware": { "AvailableVersion": "1.1", "AvailableFile": "fw-fail-1.1.bin" } },
              { "Name": "FwBlocked", "DriverName": "DYMO LabelWriter 550", "Firmware": { "Version": "1.0", "AvailableVersion": "1.1", "Blockers": "PrinterIsOffline" } },
              { "Name": "Mobile", "DriverName": "DYMO MobileLabeler", "Model": "LabelManager", "Family": "LabelManager", "Dpi": 180,
                "AutoCutter": true, "Battery": { "Level": 80 }, "Discoverability": "General", "Errors": [ "Cover open" ] }
            ]
            """;

        /// <summary>
        /// The printer listed under the name; the printers are added again when the file was
        /// written over, and waited for while another test's printers file was in use.
        /// </summary>
        public static IPrinter Printer(string name)
        {
            // The file sits in the designer host's home folder, so every test sharing that host
            // sees the same printers.
            string path = Path.Combine(DesignerHost.Instance.Home, "printers.json");
            lock (Writing)
            {
                // The whole file is parsed and later written back, so the entries already in it,
                // such as the current LabelWriter, are kept ahead of the appended ones.
                var file = JsonNode.Parse(File.ReadAllText(path));
                var listed = file["Printers"].AsArray();
                // When the file was replaced since the last call, "Mobile" is missing and the full
                // set is appended again. Otherwise the file is left untouched, so repeated calls
                // add no duplicates.
                if (!listed.Any(p => (string)p["Name"] == "Mobile"))
                {
                    // A node parsed from the constant already belongs to its array, and a
                    // System.Text.Json node can have only one parent, so each one is deep-cloned
                    // before it is added to the file's array.
                    foreach (var printer in JsonNode.Parse(Printers).AsArray().ToList())
                        listed.Add(printer.DeepClone());
                    File.WriteAllText(path, file.ToJsonString());
                }
            }
            // Resolved outside the lock: the wait below can last up to 10 seconds, and other
            // callers should not be held during it.
            var service = DesignerHost.Service<IPrinterService>();
            // Polls until the service's list contains the name; a timeout here fails the test.
            Wait.Until(() => service.Printers.Any(p => p.Name == name), 10000);
            // Single throws when two listed printers share the name, so names in the file must be
            // unique.
            return service.Printers.Single(p => p.Name == name);
        }
    }
}
