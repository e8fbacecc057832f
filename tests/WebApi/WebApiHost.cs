using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using DYMO.LabelAPI.Helpers;
using DYMO.WebApi.Server.Services;

namespace DYMO.Tests.WebApi
{
    /// <summary>
    /// Starts the web service on a free loopback port as the Mac host does, with HOME in a temp
    /// folder and the printer stand-in reading a file written here (one LabelWriter, one tape printer).
    /// </summary>
    public sealed class WebApiHost : IDisposable
    {
        private readonly TempHome _home = new TempHome();
        private readonly string _previousPrinters = Environment.GetEnvironmentVariable("DYMO_PRINTERS_FILE");

        public WebApiHost()
        {
            // The labels are saved under the user's Documents folder, which a user has.
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            File.WriteAllText(Path.Combine(Home, "printers.json"), """
                { "OutputFolder": "printed", "Printers": [
                  { "Name": "LW 550", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 120 } },
                  { "Name": "LM 280", "DriverName": "DYMO LabelManager 280", "Model": "LabelManager", "Family": "LabelManager", "AutoCutter": true } ] }
                """);
            Environment.SetEnvironmentVariable("DYMO_PRINTERS_FILE", Path.Combine(Home, "printers.json"));
            // The printers are plugged in: the printer library finds them, whatever an earlier
            // test's service found before.
            PrinterFactory.Instance.RefreshPrinters(false);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            new Thread(() => DymoWebApiService.Instance.HostService(new[] { "--defaultPort", port, "--startPort", port, "--endPort", port })) { IsBackground = true }.Start();

            Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port) };
            SpinWait.SpinUntil(() =>
            {
                try { return Client.GetStringAsync("api/addin/checkApiStatus").Result == "true"; }
                catch (AggregateException) { return false; }
            }, 20000);
        }

        public string Home => _home.Path;

        public HttpClient Client { get; }

        /// <summary>The folder the printer stand-in writes its jobs to.</summary>
        public string Printed => Path.Combine(Home, "printed");

        public void Dispose()
        {
            DymoWebApiService.Instance.StopService(Array.Empty<string>());
            Environment.SetEnvironmentVariable("DYMO_PRINTERS_FILE", _previousPrinters);
            _home.Dispose();
        }
    }
}
