using System.Collections.Generic;
using System.Globalization;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The user interface languages of the platform.
    /// </summary>
    public interface ILanguageHelper
    {
        List<CultureInfo> GetLanguages();

        /// <summary>
        /// The language used when the user chose none.
        /// </summary>
        string GetDefaultLanguage();
    }
}
