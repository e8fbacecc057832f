// Stand-in for the label engine's screen resolution and font provider interfaces (see stubs/README.md).
using System.Collections.Generic;

namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>Gives the resolution labels are drawn at on screen.</summary>
    public interface IScreenResolutionFactory
    {
        IResolution ScreenResolution { get; }
    }

    /// <summary>The platform's screen DPI and backing scale; the platform registers it.</summary>
    public interface IScreenDPIHelper
    {
        float GetScreenDPI();
        float GetScreenScale();
    }

    /// <summary>The font families text is drawn in; the Skia renderer registers it.</summary>
    public interface IFontFamilyProvider
    {
        /// <summary>The families, keyed by family name.</summary>
        IReadOnlyDictionary<string, string> FontFamilies { get; }
        /// <summary>The family text of the language (such as "ja" or "zh-Hans") is written in by default.</summary>
        string GetDefaultFontFamily(string language);
    }
}
