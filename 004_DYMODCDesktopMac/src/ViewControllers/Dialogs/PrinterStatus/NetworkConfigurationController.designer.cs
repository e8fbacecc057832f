using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("NetworkConfigurationController")]
    partial class NetworkConfigurationController
    {
        [Outlet]
        AppKit.NSView _headerPartView { get; set; }

        [Outlet]
        AppKit.NSLayoutConstraint _headerPartViewHeight { get; set; }

        [Outlet]
        AppKit.NSTextField _headerTextField { get; set; }

        [Outlet]
        AppKit.NSBox _hLine1 { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOCheckBox _lanConnectionCheckBox { get; set; }

        [Outlet]
        AppKit.NSLayoutConstraint _lanConnectionCheckBoxHeight { get; set; }

        [Outlet]
        AppKit.NSLayoutConstraint _lanConnectionCheckBoxTop { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_headerTextField != null)
            {
                _headerTextField.Dispose();
                _headerTextField = null;
            }

            if (_hLine1 != null)
            {
                _hLine1.Dispose();
                _hLine1 = null;
            }

            if (_lanConnectionCheckBox != null)
            {
                _lanConnectionCheckBox.Dispose();
                _lanConnectionCheckBox = null;
            }

            if (_lanConnectionCheckBoxHeight != null)
            {
                _lanConnectionCheckBoxHeight.Dispose();
                _lanConnectionCheckBoxHeight = null;
            }

            if (_lanConnectionCheckBoxTop != null)
            {
                _lanConnectionCheckBoxTop.Dispose();
                _lanConnectionCheckBoxTop = null;
            }

            if (_headerPartView != null)
            {
                _headerPartView.Dispose();
                _headerPartView = null;
            }

            if (_headerPartViewHeight != null)
            {
                _headerPartViewHeight.Dispose();
                _headerPartViewHeight = null;
            }
        }
    }
}
