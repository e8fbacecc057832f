// Stand-in for the label engine's DiscoveredNetworkPrinter: a network printer found by discovery.
namespace DYMO.LabelAPI.Helpers
{
    public class DiscoveredNetworkPrinter
    {
        public string DisplayName { get; set; }

        /// <summary>
        /// The model name the printer announces, e.g. "LabelWriter Wireless".
        /// </summary>
        public string Model { get; set; }
    }
}
