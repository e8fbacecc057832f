/*
 * Inner authentication choices for tunnelled EAP, numbered 0 to 5 by declaration order. Each
 * Display attribute names a PrinterStatusLoc entry.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    public enum Phase2Authentication
    {
        /// <summary>
        /// None comes first, so it is the enum's default value 0.
        /// </summary>
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_None")]
        None,
        
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_MsChapV2")]
        MsChapV2,
        
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_MsChap")]
        MsChap,
        
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_Chap")]
        Chap,
        
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_Pap")]
        Pap,
        
        [Display(typeof(PrinterStatusLoc), Name = "Phase2Authentication_Md5")]
        Md5
    }
}
