using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    partial class SelectObjectsViewController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _okButton { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        AppKit.NSTextField _selectObjectsTitle { get; set; }

        [Outlet]
        AppKit.NSStackView _stackView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_okButton != null)
            {
                _okButton.Dispose();
                _okButton = null;
            }

            if (_selectObjectsTitle != null)
            {
                _selectObjectsTitle.Dispose();
                _selectObjectsTitle = null;
            }

            if (_selectAllCheckBox != null)
            {
                _selectAllCheckBox.Dispose();
                _selectAllCheckBox = null;
            }

            if (_stackView != null)
            {
                _stackView.Dispose();
                _stackView = null;
            }
        }
    }
}
