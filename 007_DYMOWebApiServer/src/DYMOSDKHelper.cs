namespace DYMO.WebApi.Server
{
    /// <summary>
    /// Options handed to the printer SDK.
    /// </summary>
    public static class DYMOSDKHelper
    {
        /// <summary>
        /// Asks the printer SDK to load its 32-bit printing support (Windows).
        /// </summary>
        public static bool ForceLoadPrintingSupportx86 { get; set; }
    }
}
