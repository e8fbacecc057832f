using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    partial class YesNoCancelMessageBoxViewController
    {
        [Outlet]
        AppKit.NSBox _backgroundBox { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelButton { get; set; }

        [Outlet]
        AppKit.NSTextField _messageTextField { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _noButton { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _okButton { get; set; }

        [Outlet]
        AppKit.NSTextField _titleTextField { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_backgroundBox != null)
            {
                _backgroundBox.Dispose();
                _backgroundBox = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_titleTextField != null)
            {
                _titleTextField.Dispose();
                _titleTextField = null;
            }

            if (_messageTextField != null)
            {
                _messageTextField.Dispose();
                _messageTextField = null;
            }

            if (_okButton != null)
            {
                _okButton.Dispose();
                _okButton = null;
            }

            if (_noButton != null)
            {
                _noButton.Dispose();
                _noButton = null;
            }
        }
    }
}
