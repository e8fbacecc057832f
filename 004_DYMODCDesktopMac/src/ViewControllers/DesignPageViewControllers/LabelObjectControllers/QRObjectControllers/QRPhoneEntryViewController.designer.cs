using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QRPhoneEntryViewController")]
    partial class QRPhoneEntryViewController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _phoneNumberInputControl { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_phoneNumberInputControl != null)
            {
                _phoneNumberInputControl.Dispose();
                _phoneNumberInputControl = null;
            }
        }
    }
}
