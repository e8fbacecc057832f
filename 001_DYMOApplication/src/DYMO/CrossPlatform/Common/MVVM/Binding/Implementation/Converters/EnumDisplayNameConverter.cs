using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Converters
{
    /// <summary>
    /// Shows an enum value by its Display name, or as empty text when it has none. One-way.
    /// </summary>
    public class EnumDisplayNameConverter<T> : IValueConverter<string> where T : struct, IConvertible
    {
        public Func<object, string> PropertyGetConverter
        {
            get { return obj => obj is T value ? value.GetDisplayName() ?? string.Empty : string.Empty; }
        }

        public Func<string, object> PropertySetConverter
        {
            get { return s => null; }
        }
    }
}
