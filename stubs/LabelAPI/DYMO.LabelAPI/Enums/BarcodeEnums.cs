// Stand-in for the label engine's barcode enums (see stubs/README.md).
namespace DYMO.LabelAPI
{
    public enum EBarcodeType
    {
        Unknown,
        Code39, Code39Extended, Code39NoChecksum, Code39Ext_NoChecksum,
        Code93, Code11, Codabar,
        Code128Auto, Code128A, Code128B, Code128C, Code128GS1, UCCEAN128,
        Interleaved2of5, Interleaved2of5Mod10, Interleaved2of5NoChecksum,
        UpcA, UpcE, Ean8, Ean13,
        RSS14, RSSLimited, RSSExpanded,
        PDF417, DataMatrix, AztecCode, QRCode, SwissQRCode,
    }

    /// <summary>Bar width of a barcode; Auto sizes to the object.</summary>
    public enum EBarcodeSize
    {
        Auto,
        Tiny, Small, Medium, Large, Hidden, Custom,
        X9, X11, X14, X18,
        Autosize = Auto,
    }

    /// <summary>What a QR code holds.</summary>
    public enum EQRCodeType { Text, WebPage, Telephone, SMS, Email, vCard, Wifi, Voice }

    /// <summary>Where the postal (Intelligent Mail) barcode of an address goes.</summary>
    public enum EIMBBarcodePosition { None, BelowAddress, AboveAddress }
}

namespace DYMO.LabelAPI.Barcode
{
    /// <summary>Where the human-readable text of a barcode goes.</summary>
    public enum EHRTPosition { Bottom, Top, Hide }
}
