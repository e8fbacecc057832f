using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SkiaSharp;

namespace DYMO.CrossPlatform.Common
{
    /// <summary>
    /// The font families installed on the system, as the font pickers offer them.
    /// </summary>
    public class DYMOSystemFonts
    {
        private static DYMOSystemFonts _instance;

        public static DYMOSystemFonts Instance => _instance ??= new DYMOSystemFonts();

        /// <summary>
        /// The families, by name, that can draw the current UI language: a family counts when it
        /// has a glyph for every letter of the language's own name (for example "français").
        /// </summary>
        public Dictionary<string, SKTypeface> SupportedFontsForCurrentLanguage
        {
            get
            {
                string sample = new string(CultureInfo.CurrentUICulture.NativeName.Where(char.IsLetter).ToArray());
                var fonts = new Dictionary<string, SKTypeface>();
                foreach (string family in SKFontManager.Default.FontFamilies.Distinct().OrderBy(f => f))
                {
                    SKTypeface typeface = SKTypeface.FromFamilyName(family);
                    if (typeface != null && typeface.ContainsGlyphs(sample))
                    {
                        fonts[family] = typeface;
                    }
                }
                return fonts;
            }
        }
    }
}
