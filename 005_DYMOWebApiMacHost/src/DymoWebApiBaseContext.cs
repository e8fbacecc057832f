using System;
using System.Threading;
using DYMO.WebApi.Server;
using DYMO.WebApi.Server.Resources;
using DYMO.WebApi.Server.Services;

namespace DYMO.WebApi.Mac.Host
{
    /// <summary>
    /// Starts the web service on a background thread and stops it. The menu-bar context shows its
    /// state and reports its errors through ErrorAlert.
    /// </summary>
    public abstract class DymoWebApiBaseContext
    {
        #region Constants

        private const int START_PORT = 41951;
        private const int END_PORT = 41960;

        #endregion

        #region Fields

        private Thread _serviceThread;
        private bool _stopRequested;

        #endregion

        #region Constructors

        protected DymoWebApiBaseContext(bool autoStart)
        {
            if (autoStart)
                Start();
        }

        #endregion

        #region Properties

        protected DymoWebApiService DymoService => DymoWebApiService.Instance;

        /// <summary>
        /// True from the moment the service has its port until it is stopped.
        /// </summary>
        public bool IsRunning => DymoService.RunningOnPort != 0;

        public string State => IsRunning ? Strings.ServiceStatusRunning : Strings.ServiceStatusStopped;

        #endregion

        #region Methods

        /// <summary>
        /// A forced port is the only one tried; otherwise the configured port comes first, then
        /// the range.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
                return;

            var settings = Settings.Default;
            var startPort = settings.ForcePort ? settings.PortNumber : START_PORT;
            var endPort = settings.ForcePort ? settings.PortNumber : END_PORT;
            var args = new[] { "--defaultPort", settings.PortNumber.ToString(), "--startPort", startPort.ToString(), "--endPort", endPort.ToString() };
            _stopRequested = false;
            _serviceThread = new Thread(() =>
            {
                try
                {
                    DymoService.HostService(args);
                    // HostService returns at once when no port is free.
                    if (!_stopRequested && !IsRunning)
                        ErrorAlert(Strings.ErrorNoPorts);
                }
                catch (Exception ex)
                {
                    ErrorAlert(Strings.ErrorServiceStartFailed + Environment.NewLine + ex.Message);
                }
            }) { IsBackground = true, Name = "DYMO Web Service" };
            _serviceThread.Start();
        }

        /// <summary>
        /// Waits for the service to end, so that a start right after it finds the port free.
        /// </summary>
        public void Stop()
        {
            if (!IsRunning)
                return;

            _stopRequested = true;
            DymoService.StopService(null);
            _serviceThread?.Join(TimeSpan.FromSeconds(10));
        }

        protected void OnStartStopService()
        {
            if (IsRunning)
                Stop();
            else
                Start();
        }

        protected abstract void ErrorAlert(string message);

        #endregion
    }
}
