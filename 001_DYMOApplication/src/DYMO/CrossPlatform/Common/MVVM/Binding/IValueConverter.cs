using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Converts between a source value and the destination type T of a binding.
    /// </summary>
    public interface IValueConverter<T>
    {
        /// <summary>
        /// Source value to destination value.
        /// </summary>
        Func<object, T> PropertyGetConverter { get; }

        /// <summary>
        /// Destination value back to a source value (the reverse function).
        /// </summary>
        Func<T, object> PropertySetConverter { get; }
    }
}
