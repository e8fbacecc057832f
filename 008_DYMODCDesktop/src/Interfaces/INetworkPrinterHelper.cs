/*
 * Contract for listing installed printer names and for asynchronously adding a discovered network
 * printer under an optional name, returning a bool.
 */
using DYMO.LabelAPI.Helpers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.Interfaces
{
    public interface INetworkPrinterHelper
    {
        IEnumerable<string> GetInstalledPrinterNames();

        Task<bool> AddPrinterFromHost(DiscoveredNetworkPrinter printer, string optionalName = null);
    }
}
