/*
 * Desktop print quality choices with explicit values 0 to 3, so their numbers stay fixed if the
 * members are reordered. Each Display attribute names a PrintSettingsLoc entry.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Misc
{
    public enum EDesktopPrintQuality
    {
        [Display(typeof(PrintSettingsLoc), Name = "PQText")]
        Text = 0,

        [Display(typeof(PrintSettingsLoc), Name = "PQBarcode")]
        Barcode = 1,

        [Display(typeof(PrintSettingsLoc), Name = "PQAuto")]
        Auto = 2,

        [Display(typeof(PrintSettingsLoc), Name = "HighSpeed")]
        HighSpeed = 3
    }
}
