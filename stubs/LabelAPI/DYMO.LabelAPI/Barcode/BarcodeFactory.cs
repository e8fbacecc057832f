// Stand-in for the label engine's barcode symbologies (see stubs/README.md).
using System.Linq;

namespace DYMO.LabelAPI.Barcode
{
    /// <summary>What a barcode symbology can encode.</summary>
    public class BarcodeSymbology
    {
        private const string CODE39_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 -.$/+%";

        public BarcodeSymbology(EBarcodeType type, int maxLength, int minLength = 1)
        {
            BarcodeType = type;
            MaxLength = maxLength;
            MinLength = minLength;
        }

        public EBarcodeType BarcodeType { get; }
        /// <summary>Most characters the data may have.</summary>
        public int MaxLength { get; }
        public int MinLength { get; }

        private bool DigitsOnly => BarcodeType is EBarcodeType.Code128C or EBarcodeType.Interleaved2of5 or EBarcodeType.Interleaved2of5Mod10
            or EBarcodeType.Interleaved2of5NoChecksum or EBarcodeType.Ean8 or EBarcodeType.Ean13 or EBarcodeType.UpcA or EBarcodeType.UpcE;

        /// <summary>Why the data cannot be encoded, or None.</summary>
        public BarcodeError Check(string data)
        {
            if (string.IsNullOrEmpty(data))
                return BarcodeError.InvalidData;
            bool charsOk = DigitsOnly ? data.All(char.IsAsciiDigit)
                : BarcodeType is EBarcodeType.Code39 or EBarcodeType.Code39NoChecksum ? data.All(c => CODE39_CHARS.Contains(c))
                : MaxLength > 100 || data.All(c => c < 128);
            if (!charsOk)
                return BarcodeError.InvalidData;
            if (data.Length > MaxLength)
                return MinLength > 1 ? BarcodeError.InvalidLength : BarcodeError.DataTooLong;
            return data.Length < MinLength ? BarcodeError.InvalidLength : BarcodeError.None;
        }
    }

    /// <summary>Gives the symbology of a barcode type.</summary>
    public static class BarcodeFactory
    {
        private const int MAX_LINEAR_LENGTH = 80;
        private const int MAX_2D_LENGTH = 2000;

        public static BarcodeSymbology GetBarcode(EBarcodeType type) => type switch
        {
            EBarcodeType.Ean8 => new BarcodeSymbology(type, 8, 7),
            EBarcodeType.Ean13 => new BarcodeSymbology(type, 13, 12),
            EBarcodeType.UpcA => new BarcodeSymbology(type, 12, 11),
            EBarcodeType.UpcE => new BarcodeSymbology(type, 8, 6),
            EBarcodeType.PDF417 or EBarcodeType.DataMatrix or EBarcodeType.AztecCode or EBarcodeType.QRCode or EBarcodeType.SwissQRCode
                => new BarcodeSymbology(type, MAX_2D_LENGTH),
            _ => new BarcodeSymbology(type, MAX_LINEAR_LENGTH),
        };
    }
}
