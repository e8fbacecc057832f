/*
 * Address assignment choice: Dynamic is 0 and Static is 1, each labelled through a
 * PrinterStatusLoc Display entry.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;


namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    public enum IpType
    {
        [Display(typeof(PrinterStatusLoc), Name = "Dynamic")]
        Dynamic,
        
        [Display(typeof(PrinterStatusLoc), Name = "Static")]
        Static
    }
}
