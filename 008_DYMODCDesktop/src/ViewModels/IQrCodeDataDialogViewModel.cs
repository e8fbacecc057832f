/*
 * QR code dialog contract with a type, an error text, and the steps PrepareForChange, ApplyChanges
 * and CancelChanges.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
{
    public interface IQrCodeDataDialogViewModel
    {
        EQRCodeType QrCodeType { get; set; }

        string QrCodeError { get; }

        void PrepareForChange();

        void CancelChanges();
        
        void ApplyChanges();
    }
}
