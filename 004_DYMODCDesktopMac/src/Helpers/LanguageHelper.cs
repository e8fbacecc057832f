/*
 * Offers a fixed set of culture names as CultureInfo objects for choosing a language, shows each
 * by its native name, and gives "en" as the default. DYMOExport registers it as the
 * ILanguageHelper implementation.
 */
using System.Collections.Generic;
using System.Globalization;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.DCDesktop.Mac.Helpers
{
	[DYMOExport(typeof(ILanguageHelper), false)]
	public class LanguageHelper : ILanguageHelper
	{
		/// <summary>
		/// GetLanguages returns cultures in this order.
		/// </summary>
		static readonly string[] _supportedCultures = { 
			"cs", "da", "de", "en", "es", "es-CO", "fi", "fr", "fr-CA", "hu", "it", "nl", "no", "pl", "pt", "pt-BR", "sv", "tr", "zh-Hans", "hi", "ru", "ja", "th", "vi", "ko"
		};

		public List<CultureInfo> GetLanguages()
		{
			List<CultureInfo> list = new List<CultureInfo>();
			foreach (string ci in _supportedCultures)
			{
				CultureInfo cInfo = null;

				cInfo = CultureInfo.GetCultureInfo(ci);

				if (cInfo != null)
				{
					list.Add(cInfo);
				}
			}
			return list;
		}

		public string GetLanguageName(CultureInfo info)
		{
			return info.NativeName;
		}

		public string GetDefaultLanguage()
		{
			return "en";
		}
	}
}
