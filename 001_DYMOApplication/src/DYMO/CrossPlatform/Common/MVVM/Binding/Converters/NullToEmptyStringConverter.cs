using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// Shows null as an empty string, because text controls do not accept null; the text goes
    /// back unchanged.
    /// </summary>
    public class NullToEmptyStringConverter : IValueConverter<string>
    {
        public Func<object, string> PropertyGetConverter
        {
            get { return obj => obj?.ToString() ?? string.Empty; }
        }

        public Func<string, object> PropertySetConverter
        {
            get { return s => s; }
        }
    }
}
