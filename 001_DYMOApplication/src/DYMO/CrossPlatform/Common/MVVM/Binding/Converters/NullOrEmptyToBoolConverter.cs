using System;
using System.Collections;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// True for null and for an empty string or collection, e.g. to hide a view that has nothing
    /// to show. One-way.
    /// </summary>
    public class NullOrEmptyToBoolConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter
        {
            get { return obj => obj == null || (obj is IEnumerable items && !items.GetEnumerator().MoveNext()); }
        }

        public Func<bool, object> PropertySetConverter
        {
            get { return b => null; }
        }
    }
}
