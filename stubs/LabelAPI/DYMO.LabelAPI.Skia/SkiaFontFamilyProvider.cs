// Stand-in for the label engine's font family provider: the families Skia's font manager has.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using SkiaSharp;

namespace DYMO.LabelAPI.Skia
{
    [DYMOExport(typeof(IFontFamilyProvider), true)]
    public class SkiaFontFamilyProvider : IFontFamilyProvider
    {
        public IReadOnlyDictionary<string, string> FontFamilies { get; } = SKFontManager.Default.FontFamilies.Distinct().ToDictionary(f => f, f => f);

        /// <summary>
        /// The family the font manager matches to the first letter of the language's own name (the
        /// name given, when it names no culture); the label's default font when none matches.
        /// </summary>
        public string GetDefaultFontFamily(string language)
        {
            string name;
            try
            {
                name = CultureInfo.GetCultureInfo(language).NativeName;
            }
            catch (CultureNotFoundException)
            {
                name = language;
            }
            char letter = name.FirstOrDefault(char.IsLetter);
            return SKFontManager.Default.MatchCharacter(null, SKFontStyle.Normal, new[] { language }, letter)?.FamilyName ?? FontInfo.DEFAULT_FONT;
        }
    }
}
