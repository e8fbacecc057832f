// Stand-in for the label engine's border and barcode-error enums (see stubs/README.md).
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.LabelAPI.Resources.Localization;

namespace DYMO.LabelAPI
{
    public enum EBorderStyle { SolidLine, DashLine, DotLine, DashDotLine, DashDotDotLine }

    /// <summary>Why barcode data cannot be drawn.</summary>
    public enum BarcodeError
    {
        None,
        [Display(typeof(BarcodeErrorLoc), Name = nameof(BarcodeErrorLoc.InvalidData))]
        InvalidData,
        [Display(typeof(BarcodeErrorLoc), Name = nameof(BarcodeErrorLoc.InvalidLength))]
        InvalidLength,
        [Display(typeof(BarcodeErrorLoc), Name = nameof(BarcodeErrorLoc.DataTooLong))]
        DataTooLong,
    }
}
