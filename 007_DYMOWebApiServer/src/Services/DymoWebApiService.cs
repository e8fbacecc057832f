/*
 * Runs a local ASP.NET Core web server from one process-wide instance. Creating the instance
 * initializes the printer SDK. HostService then reads port settings from the command line, picks a
 * free port, records the process ID and port, and runs a Kestrel host that blocks the calling
 * thread until the host stops. StopService asks that host to stop and resets Pid to -1 and
 * RunningOnPort to 0, the values that mean not running.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common.Helpers;

namespace DYMO.WebApi.Server.Services
{
    public class DymoWebApiService
    {
        #region Constants

        /// <summary>
        /// Fallback listen address, used when Settings.Default.ServiceIp is null. Because it is
        /// loopback, it accepts connections from this machine only.
        /// </summary>
        private const string SERVICE_IP = "127.0.0.1";
        // Updated remote print add-in URLs
        private const string AZURE_ADDIN_HOST_URL = "https://addin-host.example";
        private const string AZURE_ADDIN_144_HOST_URL = "https://addin-host-144.example";
        private const string AZURE_ADDIN_QA_HOST_URL = "https://addin-qa.example";

        #endregion

        #region Properties

        public int Pid { get; private set; }
        public int RunningOnPort { get; private set; }

        #endregion

        #region Private Fields
        /// <summary>
        /// Kept so StopService can stop the host that HostService started; it stays null until the
        /// first successful Build.
        /// </summary>
        private IHost? buildHost;

        // Singleton instance
        static DymoWebApiService? _instance;
        #endregion

        #region Public Methods

        public static IHostBuilder CreateHostBuilder(string[] args, int port)
        {
            var builder = Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.ConfigureKestrel(serverOptions =>
                    {
                        // This runs inside the Kestrel options callback, so an invalid address
                        // throws FormatException when the options are applied, not when this
                        // method returns.
                        var ipAddress = IPAddress.Parse(args[0]);

                        // Adding Kestrel stability
                        serverOptions.Limits.MaxConcurrentConnections = 100;
                        serverOptions.Limits.MaxConcurrentUpgradedConnections = 100;
                        serverOptions.Limits.MaxRequestBodySize = long.MaxValue;
                        // Kestrel aborts requests or responses whose data rate drops below 100
                        // bytes per second after a 10-second grace period.
                        serverOptions.Limits.MinRequestBodyDataRate = new MinDataRate(
                            bytesPerSecond: 100,
                            gracePeriod: TimeSpan.FromSeconds(10));
                        serverOptions.Limits.MinResponseDataRate = new MinDataRate(
                            bytesPerSecond: 100,
                            gracePeriod: TimeSpan.FromSeconds(10));
                        serverOptions.Listen(ipAddress, port, ListenOptions =>
                        {
                            var exchangeSerial = Crypto.ExchangeSerial;
                            // The certificate is looked up by serial in the local machine's
                            // personal store. With no match the endpoint serves plain HTTP; with
                            // several matches the first one is used.
                            var exchangeCert = CertificateHelpers.FindCertificates(StoreLocation.LocalMachine, StoreName.My, exchangeSerial);
                            if (exchangeCert.Any())
                            {
                                ListenOptions.UseHttps(exchangeCert.First());
                            }

                            // Windows is detected from the OS version string, and on Windows the
                            // endpoint is limited to HTTP/1.1.
                            if (Environment.OSVersion.VersionString.Contains("Windows"))
                            {
                                ListenOptions.Protocols = HttpProtocols.Http1;
                            }
                        });
                        // Added for stability:
                        serverOptions.Limits.KeepAliveTimeout = TimeSpan.FromMinutes(2);
                        serverOptions.Limits.RequestHeadersTimeout = TimeSpan.FromMinutes(1);
                    }).UseStartup<Startup>();
                });

            if (Environment.OSVersion.VersionString.Contains("Windows"))
            {
                // The content root becomes the executable's folder rather than the working
                // directory. The using declaration disposes the ProcessModule afterwards.
                using var mainModule = Process.GetCurrentProcess().MainModule;
                builder.UseContentRoot(Path.GetDirectoryName(mainModule?.FileName));
            }

            return builder;
        }

        /// <summary>
        /// SDK initialization failures are logged and swallowed, so Instance still returns an
        /// object even when the SDK could not start.
        /// </summary>
        private DymoWebApiService()
        {
            Pid = -1;
            try
            {
                DymoSDK.App.Init();
                var dymoPrinter = DymoSDK.Implementations.DymoPrinter.Instance;

                if (Environment.OSVersion.VersionString.Contains("Windows"))
                {
                    DYMOSDKHelper.ForceLoadPrintingSupportx86 = true;
                }
            }
            catch (Exception ex)
            {
                SaveLog("Init SDK exception: " + ex.Message);
                Trace.TraceError("SDK Init Error: " + ex.ToString());
            }
        }

        //Singleton instance getter
        public static DymoWebApiService Instance
        {
            // The instance is created on first access, which is also when the constructor's SDK
            // initialization runs.
            get
            {
                if (_instance == null)
                {
                    _instance = new DymoWebApiService();
                }
                return _instance;
            }
        }

        /// <summary>
        /// A Pid other than -1 is only logged; the method still goes on to pick a port and host
        /// again.
        /// </summary>
        public void HostService(string[] args)
        {
            // Log if a service is already running
            if (Pid != -1)
            {
                Trace.TraceInformation("Server is already running.");
            }

            Trace.TraceInformation("##### Start configuration builder");
            var configBuilder = new ConfigurationBuilder();
            configBuilder.AddCommandLine(args);

            var configuration = configBuilder.Build();

            Trace.TraceInformation("##### Get ports values");
            // Values come from switches such as "--defaultPort 5000". Missing values fall back to
            // the stored port setting and to the range 41951 to 41960.
            var defaultPort = (int)configuration.GetValue(typeof(int), "defaultPort", Settings.Default.PortNumber)!;
            var startPort = (int)configuration.GetValue(typeof(int), "startPort", 41951)!;
            var endPort = (int)configuration.GetValue(typeof(int), "endPort", 41960)!;

            Trace.TraceInformation("##### Check port availability");
            var port = AvailablePort.Get(defaultPort, startPort, endPort);
            // A result of 0 means no free port. Usage is printed and the method returns with Pid
            // still -1 and nothing hosted.
            if (port == 0)
            {
                Console.WriteLine("No available port found.\n");
                Console.WriteLine("Usage: server --defaultPort NNNN --startPort NNNN --endPort NNNN");
                Logger.Instance.LogException("No available port found.", null);
                return;
            }

            Trace.TraceInformation("#### Current Process ID: " + Pid);
            // Pid and port are recorded before Run, because Run blocks until shutdown and anything
            // set after it would not be visible while the server is running.
            Pid = Process.GetCurrentProcess().Id;
            Trace.TraceInformation("##### Process ID: " + Pid);
            RunningOnPort = port;
            try
            {
                var builder = CreateHostBuilder(new[] { Settings.Default.ServiceIp ?? SERVICE_IP }, port);
                buildHost = builder.Build();
                Trace.TraceInformation("#### Before HostBuilder.Run()");
                buildHost.Run();
            }
            catch (Exception ex)
            {
                SaveLog(ex.ToString());
                Trace.TraceError("HOSTSERVICE: " + ex.Message);
                Logger.Instance.LogException("Failed Creating Host", ex);
                // Rethrown after logging so the caller sees the failure with its original stack.
                throw;
            }
        }

        /// <summary>
        /// Appends to a file relative to the working directory and swallows every error, so a
        /// failed write cannot replace the exception being reported.
        /// </summary>
        private void SaveLog(string msg)
        {
            try
            {
                var logFile = "LogFile.txt";
                File.AppendAllText(logFile, msg + Environment.NewLine);
            }
            catch
            {
            }
        }

        public void StopService(string[] args) {
            Trace.TraceInformation("#### Stop service");
            if (buildHost == null) {
                return;
            }

            try {
                // The stop is requested without waiting for it, so Pid and RunningOnPort are reset
                // before shutdown finishes. The blocked Run in HostService returns once the host
                // has stopped.
                buildHost.StopAsync();
                Pid = -1;
                RunningOnPort = 0;
            }
            catch (Exception ex) {
                Trace.TraceInformation("#### Exception stopping service: " + ex.Message);
                Logger.Instance.LogException("Failed Creating Host", ex);
                throw;
            }
        }
        #endregion
    }
}
