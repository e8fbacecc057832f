// Stand-in for the Zeroconf library's IService: one service a host announces.
using System.Collections.Generic;

namespace Zeroconf
{
    public interface IService
    {
        /// <summary>The TXT records of the service, each a set of key/value pairs.</summary>
        IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; }
    }
}
