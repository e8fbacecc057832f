using System.Collections.Generic;
using DymoSDK.Model;

namespace DymoSDK.Interfaces
{
    /// <summary>
    /// A discovery agent that reports the printers it found to the SDK.
    /// </summary>
    public interface ISdkDeviceDiscoveryAgent : IDeviceDiscoveryAgent
    {
        IEnumerable<SdkPrinter> SdkPrinters { get; }
    }
}
