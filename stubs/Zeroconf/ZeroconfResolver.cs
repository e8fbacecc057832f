// Stand-in for the Zeroconf library's resolver: no multicast query is sent; the network printers
// of the printer stand-in's settings file (its path in DYMO_PRINTERS_FILE) answer instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Zeroconf
{
    public static class ZeroconfResolver
    {
        #region nested types

        private class PrintersFile
        {
            public List<PrinterEntry> Printers { get; set; }
        }

        private class PrinterEntry
        {
            public string Name { get; set; }
            public string DriverName { get; set; }
            public string Connection { get; set; }
        }

        private class Host : IZeroconfHost
        {
            public string DisplayName { get; set; }
            public IReadOnlyDictionary<string, IService> Services { get; set; }
        }

        private class Service : IService
        {
            public IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; set; }
        }

        #endregion

        #region fields

        /// <summary>The service a network printer announces for printing.</summary>
        private const string PrintingService = "_pdl-datastream._tcp.local.";

        private static readonly string[] NetworkConnections = { "Network", "WiFi", "Wireless" };

        #endregion

        #region methods

        /// <summary>
        /// Waits the scan time, then answers with each network printer of the settings file, when
        /// the printing service is among the protocols asked for. A printer announces its driver
        /// name (else its name) as "ty", as printers do. Retries are not needed: the answer is
        /// read at once. Cancelling throws TaskCanceledException.
        /// </summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(IEnumerable<string> protocols, TimeSpan scanTime, int retries, int retryDelayMilliseconds, Action<IZeroconfHost> callback, CancellationToken cancellationToken)
        {
            await Task.Delay(scanTime, cancellationToken);
            if (!protocols.Contains(PrintingService, StringComparer.OrdinalIgnoreCase))
                return Array.Empty<IZeroconfHost>();

            List<IZeroconfHost> hosts = ReadNetworkPrinters().Select(p => (IZeroconfHost)new Host
            {
                DisplayName = p.Name,
                Services = new Dictionary<string, IService>
                {
                    [PrintingService] = new Service
                    {
                        Properties = new[] { new Dictionary<string, string> { ["ty"] = p.DriverName ?? p.Name } }
                    }
                }
            }).ToList();

            foreach (IZeroconfHost host in hosts)
                callback?.Invoke(host);
            return hosts;
        }

        private static IEnumerable<PrinterEntry> ReadNetworkPrinters()
        {
            string path = Environment.GetEnvironmentVariable("DYMO_PRINTERS_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return Enumerable.Empty<PrinterEntry>();

            var file = JsonSerializer.Deserialize<PrintersFile>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            return (file?.Printers ?? new List<PrinterEntry>())
                .Where(p => !string.IsNullOrEmpty(p.Name) && NetworkConnections.Contains(p.Connection, StringComparer.OrdinalIgnoreCase));
        }

        #endregion
    }
}
