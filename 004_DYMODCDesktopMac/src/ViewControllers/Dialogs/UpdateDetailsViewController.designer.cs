using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    partial class UpdateDetailsViewController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _downloadButton { get; set; }

        [Outlet]
        AppKit.NSTextField _downloadMessageLabel { get; set; }

        [Outlet]
        AppKit.NSTextField _messageLabel { get; set; }

        [Outlet]
        AppKit.NSTextField _newVersionLabel { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _remindmeButton { get; set; }

        [Outlet]
        AppKit.NSTextField _updateNameLabel { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_updateNameLabel != null)
            {
                _updateNameLabel.Dispose();
                _updateNameLabel = null;
            }

            if (_newVersionLabel != null)
            {
                _newVersionLabel.Dispose();
                _newVersionLabel = null;
            }

            if (_messageLabel != null)
            {
                _messageLabel.Dispose();
                _messageLabel = null;
            }

            if (_downloadMessageLabel != null)
            {
                _downloadMessageLabel.Dispose();
                _downloadMessageLabel = null;
            }

            if (_remindmeButton != null)
            {
                _remindmeButton.Dispose();
                _remindmeButton = null;
            }

            if (_downloadButton != null)
            {
                _downloadButton.Dispose();
                _downloadButton = null;
            }
        }
    }
}
