/*
 * Wireless security modes from Open through WPA3 Enterprise, numbered 0 to 7 by declaration order.
 * Each Display attribute names a PrinterStatusLoc entry, and some of those names contain hyphens
 * that the member names lack.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels.NetworkConfigureVMs
{
    public enum SecurityType
    {
        /// <summary>
        /// Open is 0, so an unset SecurityType field reads as Open.
        /// </summary>
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_Open")]
        Open,

        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPS")]
        Wps,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA-PSK")]
        WpaPsk,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA2-PSK")]
        Wpa2Psk,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA3-PSK")]
        Wpa3Psk,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA-Enterprise")]
        WpaEnterprise,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA2-Enterprise")]
        Wpa2Enterprise,
        
        [Display(typeof(PrinterStatusLoc), Name = "SecurityType_WPA3-Enterprise")]
        Wpa3Enterprise
    }
}
