// Stand-in for the label engine's localized barcode error texts (see stubs/README.md).
namespace DYMO.LabelAPI.Resources.Localization
{
    /// <summary>Texts of BarcodeError values, named by their Display attributes.</summary>
    public static class BarcodeErrorLoc
    {
        public static string InvalidData => "The barcode data has characters this barcode type cannot encode.";
        public static string InvalidLength => "The barcode data has the wrong number of digits for this barcode type.";
        public static string DataTooLong => "The barcode data is too long for this barcode type.";
    }
}
