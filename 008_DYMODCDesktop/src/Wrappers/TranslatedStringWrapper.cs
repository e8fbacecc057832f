/*
 * Pairs a resource key with its localized text from the DesktopLoc resources, looked up again on
 * each read of TranslatedValue; ToString returns that text so list controls show the translation.
 */
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Wrappers
{
    public class TranslatedStringWrapper
    {
        string _actualvalue;
        public TranslatedStringWrapper(string content) 
        {
            ActualValue = content;
        }
        public string TranslatedValue
        {
            get
            {
                return ResourceHelper.GetResourceLookup(typeof(DesktopLoc), ActualValue);
            }
        }
        public string ActualValue
        {
            get
            {
                return _actualvalue;
            }
            set
            {
                _actualvalue = value;
            }
        }

        public override string ToString()
        {
            return TranslatedValue;
        }
    }
}
