using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Helpers;
using Zeroconf;

namespace DYMO.CrossPlatform.Common.Helpers
{
    [DYMOExport(typeof(IDiscoverNetworkPrintersHelpers))]
    public class DiscoverNetworkPrintersHelpers : IDiscoverNetworkPrintersHelpers
    {
        #region fields

        /// <summary>The TXT key of the make and model a printer announces.</summary>
        private const string MakeAndModelKey = "ty";

        /// <summary>The maker's name that starts the make and model of its printers.</summary>
        private const string MakerPrefix = "DYMO ";

        #endregion

        #region methods

        /// <summary>
        /// One printer for each model of the maker the host announces, named after the host; the
        /// model is the make and model without the maker's name. Other devices give none.
        /// </summary>
        public IEnumerable<DiscoveredNetworkPrinter> GetDiscoveredPrinters(IZeroconfHost host)
        {
            return host.Services.Values
                .SelectMany(service => service.Properties)
                .Select(properties => properties.TryGetValue(MakeAndModelKey, out string makeAndModel) ? makeAndModel : null)
                .Where(makeAndModel => makeAndModel != null && makeAndModel.StartsWith(MakerPrefix, StringComparison.OrdinalIgnoreCase))
                .Select(makeAndModel => makeAndModel.Substring(MakerPrefix.Length).Trim())
                .Distinct()
                .Select(model => new DiscoveredNetworkPrinter { DisplayName = host.DisplayName, Model = model })
                .ToList();
        }

        #endregion
    }
}
