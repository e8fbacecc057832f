using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// A boxed true when the value is not null, for a source of a MultiBinding. One-way.
    /// </summary>
    public class InverseNullToBoolBoxedConverter : IValueConverter<object>
    {
        public Func<object, object> PropertyGetConverter
        {
            get { return obj => obj != null; }
        }

        public Func<object, object> PropertySetConverter
        {
            get { return value => null; }
        }
    }
}
