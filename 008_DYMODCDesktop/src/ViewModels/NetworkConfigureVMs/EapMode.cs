/*
 * EAP method choices PEAP, TLS and TTLS, numbered 0 to 2 in order, each tied to a PrinterStatusLoc
 * entry through Display.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    public enum EapMode
    {
        [Display(typeof(PrinterStatusLoc), Name = "EapMode_Peap")]
        PEAP,

        [Display(typeof(PrinterStatusLoc), Name = "EapMode_Tls")]
        TLS,

        [Display(typeof(PrinterStatusLoc), Name = "EapMode_Ttls")]
        TTLS
    }
}
