using System.Collections.Generic;
using DYMO.LabelAPI.Helpers;
using Zeroconf;

// The designer reaches this helper under DYMO.CrossPlatform.Common.Helpers; it lives in the
// services project because it needs the printer library and network discovery.
namespace DYMO.CrossPlatform.Common.Helpers
{
    public interface IDiscoverNetworkPrintersHelpers
    {
        /// <summary>The label printers among what a host that answered discovery announces.</summary>
        IEnumerable<DiscoveredNetworkPrinter> GetDiscoveredPrinters(IZeroconfHost host);
    }
}
