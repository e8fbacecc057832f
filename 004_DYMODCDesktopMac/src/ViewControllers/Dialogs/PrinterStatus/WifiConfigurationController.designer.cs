using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    partial class WifiConfigurationController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
