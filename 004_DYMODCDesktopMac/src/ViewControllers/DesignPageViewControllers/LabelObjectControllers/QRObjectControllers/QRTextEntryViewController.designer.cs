using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QRTextEntryViewController")]
    partial class QRTextEntryViewController
    {
        [Outlet]
        AppKit.NSBox _boxControl { get; set; }

        [Outlet]
        AppKit.NSTextField _labelText { get; set; }

        [Outlet]
        AppKit.NSTextField _lblCount { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_labelText != null)
            {
                _labelText.Dispose();
                _labelText = null;
            }

            if (_boxControl != null)
            {
                _boxControl.Dispose();
                _boxControl = null;
            }

            if (_lblCount != null)
            {
                _lblCount.Dispose();
                _lblCount = null;
            }
        }
    }
}
