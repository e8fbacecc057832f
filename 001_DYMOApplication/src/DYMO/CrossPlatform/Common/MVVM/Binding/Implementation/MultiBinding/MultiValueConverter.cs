using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.MultiBinding
{
    /// <summary>
    /// Base of the converters of a MultiBinding: they get the sources' values as an object[].
    /// A multi binding is one-way, so nothing converts back.
    /// </summary>
    public abstract class MultiValueConverter<T> : IValueConverter<T>
    {
        public Func<object, T> PropertyGetConverter
        {
            get { return obj => Convert((object[])obj); }
        }

        public Func<T, object> PropertySetConverter
        {
            get { return value => null; }
        }

        protected abstract T Convert(object[] values);

        /// <summary>
        /// Only a boxed true counts as true; null and other values are false.
        /// </summary>
        protected static bool IsTrue(object value)
        {
            return value is bool b && b;
        }
    }
}
