using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QRVCardEntryViewController")]
    partial class QRVCardEntryViewController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _addressInputControl { get; set; }

        [Outlet]
        AppKit.NSMenuItem _appleMenuItem { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _companyInputControl { get; set; }

        [Outlet]
        AppKit.NSMenu _contactSelectionMenu { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _emailInputControl { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _firstNameInputControl { get; set; }

        [Outlet]
        AppKit.NSMenuItem _googleMenuItem { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMOButton _insertContactButton { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _lastNameInputControl { get; set; }

        [Outlet]
        AppKit.NSMenuItem _outlookMenuItem { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _phoneNumberInputControl { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _titleInputControl { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _webPageInputControl { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_companyInputControl != null)
            {
                _companyInputControl.Dispose();
                _companyInputControl = null;
            }

            if (_titleInputControl != null)
            {
                _titleInputControl.Dispose();
                _titleInputControl = null;
            }

            if (_addressInputControl != null)
            {
                _addressInputControl.Dispose();
                _addressInputControl = null;
            }

            if (_webPageInputControl != null)
            {
                _webPageInputControl.Dispose();
                _webPageInputControl = null;
            }

            if (_appleMenuItem != null)
            {
                _appleMenuItem.Dispose();
                _appleMenuItem = null;
            }

            if (_contactSelectionMenu != null)
            {
                _contactSelectionMenu.Dispose();
                _contactSelectionMenu = null;
            }

            if (_emailInputControl != null)
            {
                _emailInputControl.Dispose();
                _emailInputControl = null;
            }

            if (_firstNameInputControl != null)
            {
                _firstNameInputControl.Dispose();
                _firstNameInputControl = null;
            }

            if (_googleMenuItem != null)
            {
                _googleMenuItem.Dispose();
                _googleMenuItem = null;
            }

            if (_insertContactButton != null)
            {
                _insertContactButton.Dispose();
                _insertContactButton = null;
            }

            if (_lastNameInputControl != null)
            {
                _lastNameInputControl.Dispose();
                _lastNameInputControl = null;
            }

            if (_outlookMenuItem != null)
            {
                _outlookMenuItem.Dispose();
                _outlookMenuItem = null;
            }

            if (_phoneNumberInputControl != null)
            {
                _phoneNumberInputControl.Dispose();
                _phoneNumberInputControl = null;
            }
        }
    }
}
