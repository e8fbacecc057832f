// Stand-in for the label engine's localized printer status texts (see stubs/README.md).
namespace DYMO.LabelAPI.Resources.Localization
{
    public static class PrinterStatusLoc
    {
        /// <summary>Name of the virtual LabelWriter Wireless listed while no printer is found.</summary>
        public static string LWWVirtualName => "LabelWriter Wireless (virtual)";
    }
}
