using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    partial class RollDetectionStatusController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOTextButton _downloadTemplateButton { get; set; }

        [Outlet]
        AppKit.NSTextField _longNameTextField { get; set; }

        [Outlet]
        AppKit.NSView _mainView { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.RollStatusView _rollStatusView { get; set; }

        [Outlet]
        AppKit.NSTextField _skuTextField { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_longNameTextField != null)
            {
                _longNameTextField.Dispose();
                _longNameTextField = null;
            }

            if (_mainView != null)
            {
                _mainView.Dispose();
                _mainView = null;
            }

            if (_rollStatusView != null)
            {
                _rollStatusView.Dispose();
                _rollStatusView = null;
            }

            if (_skuTextField != null)
            {
                _skuTextField.Dispose();
                _skuTextField = null;
            }

            if (_downloadTemplateButton != null)
            {
                _downloadTemplateButton.Dispose();
                _downloadTemplateButton = null;
            }
        }
    }
}
