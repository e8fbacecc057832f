using System.Net;
using System.Net.Sockets;

namespace DYMO.WebApi.Server.Services
{
    /// <summary>
    /// Finds a free TCP port for the service.
    /// </summary>
    public static class AvailablePort
    {
        /// <summary>
        /// The default port when it is free, else the first free port from startPort to endPort,
        /// else 0.
        /// </summary>
        public static int Get(int defaultPort, int startPort, int endPort)
        {
            if (IsFree(defaultPort)) return defaultPort;
            for (var port = startPort; port <= endPort; port++)
            {
                if (IsFree(port)) return port;
            }
            return 0;
        }

        private static bool IsFree(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
