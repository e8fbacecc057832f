// Stand-in for the label engine's barcode data rules (see stubs/README.md).
using System.Linq;

namespace DYMO.LabelAPI.Utilities
{
    /// <summary>Checks barcode data against what its symbology can encode.</summary>
    public static class BarcodeRules
    {
        private const int MAX_LINEAR_LENGTH = 80;
        private const string CODE39_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 -.$/+%";

        public static BarcodeError Check(EBarcodeType type, string data)
        {
            if (string.IsNullOrEmpty(data))
                return BarcodeError.InvalidData;
            bool digits = data.All(char.IsAsciiDigit);
            switch (type)
            {
                case EBarcodeType.Code39:
                case EBarcodeType.Code39NoChecksum:
                    return data.All(c => CODE39_CHARS.Contains(c)) ? Length(data) : BarcodeError.InvalidData;
                case EBarcodeType.Code128C:
                case EBarcodeType.Interleaved2of5:
                case EBarcodeType.Interleaved2of5Mod10:
                case EBarcodeType.Interleaved2of5NoChecksum:
                    return !digits ? BarcodeError.InvalidData : Length(data);
                case EBarcodeType.Ean8: return Fixed(digits, data, 7, 8);
                case EBarcodeType.Ean13: return Fixed(digits, data, 12, 13);
                case EBarcodeType.UpcA: return Fixed(digits, data, 11, 12);
                case EBarcodeType.UpcE: return Fixed(digits, data, 6, 8);
                case EBarcodeType.PDF417:
                case EBarcodeType.DataMatrix:
                case EBarcodeType.AztecCode:
                case EBarcodeType.QRCode:
                case EBarcodeType.SwissQRCode:
                    return data.Length > 2000 ? BarcodeError.DataTooLong : BarcodeError.None;
                default:
                    return data.All(c => c < 128) ? Length(data) : BarcodeError.InvalidData;
            }
        }

        private static BarcodeError Length(string data) => data.Length > MAX_LINEAR_LENGTH ? BarcodeError.DataTooLong : BarcodeError.None;

        private static BarcodeError Fixed(bool digits, string data, int min, int max) =>
            !digits ? BarcodeError.InvalidData : data.Length < min || data.Length > max ? BarcodeError.InvalidLength : BarcodeError.None;
    }
}
