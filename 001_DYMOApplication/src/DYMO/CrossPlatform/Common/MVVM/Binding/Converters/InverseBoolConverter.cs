using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// Negates a bool both ways, e.g. to bind a "visible" flag to Hidden.
    /// </summary>
    public class InverseBoolConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter
        {
            get { return obj => !(bool)obj; }
        }

        public Func<bool, object> PropertySetConverter
        {
            get { return b => !b; }
        }
    }
}
