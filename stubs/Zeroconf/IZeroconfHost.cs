// Stand-in for the Zeroconf library's IZeroconfHost: a host that answered a discovery query.
using System.Collections.Generic;

namespace Zeroconf
{
    public interface IZeroconfHost
    {
        string DisplayName { get; }

        /// <summary>The services the host announces, by service name.</summary>
        IReadOnlyDictionary<string, IService> Services { get; }
    }
}
