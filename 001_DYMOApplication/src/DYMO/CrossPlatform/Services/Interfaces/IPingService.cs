using System.Threading.Tasks;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Tells whether a host answers on the network.
    /// </summary>
    public interface IPingService
    {
        /// <returns>True when the host answers a ping within the timeout.</returns>
        Task<bool> SendPingAsync(string host, int timeoutMilliseconds);
    }
}
