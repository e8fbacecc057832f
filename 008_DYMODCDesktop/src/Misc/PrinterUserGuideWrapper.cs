/*
 * Maps a printer's driver name to a localized title and a user-guide PDF address, filling the
 * address's language placeholder with a culture name. The culture comes from the UI culture, the
 * region setting and the stored language preference. GetUserGuideWrapperForPrinter tries exact
 * driver names and one prefix family in turn, and throws ArgumentException when none fits.
 * GetLangSpecificURL gets the region and preference services from the service locator, so both
 * must be registered before it runs.
 */
using System;
using System.Globalization;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Misc
{
    public class PrinterUserGuideWrapper
    {
        public PrinterUserGuideWrapper(string title, string url)
        {
            Title = title;
            URL = url;
        }

        public string Title{get;private set;}
        public string URL{get;private set;}

        /// <summary>
        /// Checks run top to bottom and the first match returns. The exact wireless name is tested
        /// before the prefix check because it shares that prefix and holds neither series marker,
        /// so it would otherwise reach the throw below.
        /// </summary>
        public static PrinterUserGuideWrapper GetUserGuideWrapperForPrinter(IPrinter printer)
        {
            if (printer.DriverName == "DYMO LabelWriter Wireless")
            {
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelWriter/LW/UG/LW_Wireless_UserGuide_{0}.pdf", false, "");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLWW, userGuideURL);
            }

            // Any other driver with this prefix must contain one of the two series markers. A
            // driver matching neither throws here and does not fall through to the later checks.
            if (printer.DriverName.StartsWith("DYMO LabelWriter"))
            {
                if (printer.DriverName.Contains("450") || printer.DriverName.Contains("4XL"))
                {
                    string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelWriter/LW450Series/UG/LabelWriter_UserGuide_{0}.pdf", false, "");
                    return new PrinterUserGuideWrapper(DesktopLoc.DYMO450Series, userGuideURL);
                }

                if (printer.DriverName.Contains("550") || printer.DriverName.Contains("5XL"))
                {
                    string userGuideURL = GetLangSpecificURL("https://guides.example/user-guides/LabelWriter/LW550Series/LW550_UserGuide.{0}.pdf", false, "");
                    return new PrinterUserGuideWrapper(DesktopLoc.DYMO550Series, userGuideURL);
                }

                throw new ArgumentException("No user guide found for printer");
            }

            if (printer.DriverName == "DYMO MobileLabeler")
            {
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/MobileLabeler/MobileLabeler_UserGuide.{0}.pdf", false, "");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOML, userGuideURL);
            }

            if (printer.DriverName == "DYMO LabelManager 420P")
            {
                // Passing true with a variant means a neutral English culture becomes en-US in the
                // US region and the given variant in any other region.
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelManager/LM420P/UG/LM420P_UserGuide_{0}.pdf", true, "en-UK");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLM420P, userGuideURL);
            }

            if (printer.DriverName == "DYMO LabelManager 280")
            {
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelManager/LM280/UG/LM280_UserGuide_{0}.pdf", true, "en-UK");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLM280, userGuideURL);
            }

            if (printer.DriverName == "DYMO LabelManager PnP")
            {
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelManager/LMPnP/LMPnP_QuickStart_{0}.pdf", true, "en");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLMPNP, userGuideURL);
            }
            
            if (printer.DriverName == "DYMO LabelManager 500TS")
            {
                string userGuideURL = GetLangSpecificURL("https://guides.example/user-guides/LabelManager/LM500TS/UG/LM500TS_UserGuide_{0}.pdf", true, "en");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLM500TS, userGuideURL);
            }

            if (printer.DriverName == "DYMO LabelManager Executive 640")
            {
                string userGuideURL = GetLangSpecificURL("http://guides.example/user-guides/LabelManager/LM640/LM640_UserGuide.{0}.pdf", false, "en");
                return new PrinterUserGuideWrapper(DesktopLoc.DYMOLM640B, userGuideURL);
            }

            throw new ArgumentException("No user guide found for printer");
        }

        // respectENVariant should be true for products whose installers contain an English locale for en-UK and en-AU (LM420P, LM280, LMPnP)
        // but only one English product guide, which should be the en-UK version
        public static string GetLangSpecificURL(string url, bool respectENVariant = false, string enVariant = "")
        {
            // Starts from neutral English. The value is replaced by the process-wide default UI
            // culture, or by the current culture when no default is set and reading its name
            // throws.
            string culture = "en";
            try
            {
                culture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture.Name;
            }
            catch (System.NullReferenceException)
            {
                culture = System.Globalization.CultureInfo.CurrentCulture.Name;
            }

            IRegionHelper regionHelper = ServiceLocator.Instance.CreateTypeFromInterface<IRegionHelper>();

            // Only the exact neutral name matches, so a specific culture such as en-GB keeps its
            // own name and skips the variant choice. Example: culture en, respectENVariant true,
            // non-US region and variant en-UK give en-UK; the same inputs in the US region give
            // en-US.
            if (culture == "en" & respectENVariant)
            {
                /* user locale is en
                 * respectENVariant is true
                 * region is not US
                 * -> select provided en variant
                 */
                if (regionHelper.Region == LabelAPI.Interfaces.EDYMO_Region.eDYMO_Region_US)
                {
                    culture = "en-US";
                }
                else
                {
                    culture = enVariant;
                }
            }

            IDesktopPreferenceService preferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
            preferences.GetLanguages();
            // A stored pt preference overrides whatever culture was chosen above, including an
            // English variant.
            if (preferences.Language == "pt")
            {
                culture = "pt";
            }

            // The culture fills the {0} placeholder. Example: culture de makes the file name end
            // in _de.pdf or .de.pdf, depending on the separator in the template.
            return String.Format(url, culture);
        }
    }
}
