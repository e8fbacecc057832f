using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// True for a null or empty string, e.g. to hide an icon while there is no text. One-way.
    /// </summary>
    public class IsEmptyStringConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter
        {
            get { return obj => string.IsNullOrEmpty(obj as string); }
        }

        public Func<bool, object> PropertySetConverter
        {
            get { return b => null; }
        }
    }
}
