/*
 * Wireless cipher choices, numbered 0 to 2 by declaration order. Each Display attribute names its
 * PrinterStatusLoc entry.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    public enum Cipher
    {
        [Display(typeof(PrinterStatusLoc), Name = "Cipher_CCMP_AES")]
        CCMP_AES,

        [Display(typeof(PrinterStatusLoc), Name = "Cipher_TKIP")]
        TKIP,

        [Display(typeof(PrinterStatusLoc), Name = "Cipher_CCMP_TKIP")]
        CCMP_TKIP
    }
}
