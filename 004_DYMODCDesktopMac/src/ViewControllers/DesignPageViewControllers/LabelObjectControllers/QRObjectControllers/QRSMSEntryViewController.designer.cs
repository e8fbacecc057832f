using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QRSMSEntryViewController")]
    partial class QRSMSEntryViewController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _messageInputControl { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ValidableInputControl _phoneNumberInputControl { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_phoneNumberInputControl != null)
            {
                _phoneNumberInputControl.Dispose();
                _phoneNumberInputControl = null;
            }

            if (_messageInputControl != null)
            {
                _messageInputControl.Dispose();
                _messageInputControl = null;
            }
        }
    }
}
