// Stand-in for the label engine's macOS PrintingSupportGateway (printer driver extension and backend installer); there is no driver to install here.
namespace DYMO.LabelAPI.Mac.Printers
{
    public static class PrintingSupportGateway
    {
        /// <summary>
        /// The printers of the settings file need no driver extension, so it counts as active.
        /// </summary>
        public static bool ActivateDriverExtension()
        {
            return true;
        }

        public static void InstallBackendHelper()
        {
        }
    }
}
