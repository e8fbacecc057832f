/*
 * Contract for a barcode data dialog: edit the type and data, read error and character-count
 * hints, then apply or cancel.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
{
    public interface IBarcodeDataDialogViewModel
    {
        EBarcodeType BarcodeType { get; set; }

        DataString Data { get; set; }

        string BarcodeError { get; }

        string CharCountHint { get; }

        void CancelChanges();

        void ApplyChanges();
    }
}
