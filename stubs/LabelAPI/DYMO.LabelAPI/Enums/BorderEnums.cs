// Stand-in for the label engine's border and barcode-error enums (see stubs/README.md).
namespace DYMO.LabelAPI
{
    public enum EBorderStyle { SolidLine, DashLine, DotLine, DashDotLine, DashDotDotLine }

    /// <summary>Why barcode data cannot be drawn.</summary>
    public enum BarcodeError { None, InvalidData, InvalidLength, DataTooLong }
}
