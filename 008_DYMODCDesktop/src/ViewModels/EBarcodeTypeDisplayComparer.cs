/*
 * Orders barcode types for display: types that print readable text come first, then 2D
 * symbologies, then all others. Within each group, types follow their numeric enum value.
 */
using System;
using System.Collections.Generic;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
{
    internal class EBarcodeTypeDisplayComparer : IComparer<EBarcodeType>
    {
        public int Compare(EBarcodeType x, EBarcodeType y)
        {
            // Compares (priority, enum value) tuples, so priority decides first. For example,
            // QRCode (1) sorts after Code39 (0) whatever their enum values, while two priority-0
            // types compare by their numeric values.
            return (GetDisplayPriority(x), (int)x)
                .CompareTo((GetDisplayPriority(y), (int)y));
        }

        /// <summary>
        /// Lower numbers display earlier. Types not listed get 10, which places them after both
        /// named groups.
        /// </summary>
        private static int GetDisplayPriority(EBarcodeType barcodeType)
        {
            switch (barcodeType)
            {
                //Barcodes that contain text
                case EBarcodeType.Code128A:
                case EBarcodeType.Code128B:
                case EBarcodeType.Code128C:
                case EBarcodeType.Code128Auto:
                case EBarcodeType.Code128GS1:
                case EBarcodeType.Code11:
                case EBarcodeType.Code39:
                case EBarcodeType.Code39Extended:
                case EBarcodeType.Code39Ext_NoChecksum:
                case EBarcodeType.Code39NoChecksum:
                case EBarcodeType.Code93:
                case EBarcodeType.Codabar:
                case EBarcodeType.RSS14:
                case EBarcodeType.RSSLimited:
                case EBarcodeType.RSSExpanded:
                case EBarcodeType.UCCEAN128:
                case EBarcodeType.Interleaved2of5:
                case EBarcodeType.Interleaved2of5NoChecksum:
                case EBarcodeType.Interleaved2of5Mod10:
                    return 0;

                //Barcodes that have no text
                case EBarcodeType.DataMatrix:
                case EBarcodeType.AztecCode:
                case EBarcodeType.QRCode:
                    return 1;

                default:
                    return 10;
            }
        }
    }
}
