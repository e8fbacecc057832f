using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Converter made from two given functions.
    /// </summary>
    public class ValueConverter<T> : IValueConverter<T>
    {
        public Func<object, T> PropertyGetConverter { get; set; }

        public Func<T, object> PropertySetConverter { get; set; }
    }
}
