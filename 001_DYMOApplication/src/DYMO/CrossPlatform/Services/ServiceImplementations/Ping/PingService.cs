/*
 * Reports whether a host answers an echo request within the timeout, turning a blank host and the
 * expected ping failures into false rather than an exception.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.Ping
{
    [DYMOServiceExport(typeof(IPingService))]
    public class PingService : IPingService
    {
        /// <summary>
        /// A blank host, a name that does not resolve or a network error count as no answer.
        /// </summary>
        public async Task<bool> SendPingAsync(string host, int timeoutMilliseconds)
        {
            if (string.IsNullOrWhiteSpace(host))
                return false;

            try
            {
                // Disposed when the method's scope ends, after the awaited reply has been read.
                using var ping = new System.Net.NetworkInformation.Ping();
                PingReply reply = await ping.SendPingAsync(host, timeoutMilliseconds);
                // Any status other than Success, such as TimedOut, gives false.
                return reply.Status == IPStatus.Success;
            }
            catch (Exception e) when (e is PingException || e is SocketException || e is InvalidOperationException)
            {
                // Only these three exception types become false; any other exception from the ping
                // reaches the caller.
                return false;
            }
        }
    }
}
