using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    partial class SendToPrinterController
    {
        [Outlet]
        AppKit.NSBox _boxView { get; set; }

        [Outlet]
        AppKit.NSButton _closeButton { get; set; }

        [Outlet]
        AppKit.NSTextField _sendToPrinterLabel { get; set; }

        [Outlet]
        AppKit.NSImageView _spinnerImageView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_boxView != null)
            {
                _boxView.Dispose();
                _boxView = null;
            }

            if (_closeButton != null)
            {
                _closeButton.Dispose();
                _closeButton = null;
            }

            if (_sendToPrinterLabel != null)
            {
                _sendToPrinterLabel.Dispose();
                _sendToPrinterLabel = null;
            }

            if (_spinnerImageView != null)
            {
                _spinnerImageView.Dispose();
                _spinnerImageView = null;
            }
        }
    }
}
