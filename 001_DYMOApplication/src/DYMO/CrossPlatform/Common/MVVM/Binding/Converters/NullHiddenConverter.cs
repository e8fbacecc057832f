using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// Hidden while the value is null. One-way.
    /// </summary>
    public class NullHiddenConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter
        {
            get { return obj => obj == null; }
        }

        public Func<bool, object> PropertySetConverter
        {
            get { return b => null; }
        }
    }
}
