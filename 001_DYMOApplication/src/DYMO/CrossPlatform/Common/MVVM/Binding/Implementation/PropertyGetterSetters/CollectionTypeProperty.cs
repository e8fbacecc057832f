using System.Collections.Generic;
using System.Linq;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.PropertyGetterSetters
{
    /// <summary>
    /// The first item of type U in a list, read through the converter when one is given. Setting
    /// replaces that item, or adds the value when the list has none.
    /// </summary>
    public class CollectionTypeProperty<T, U> : IPropertyGetterSetter<T> where U : T
    {
        private readonly IList<T> _collection;
        private readonly IValueConverter<T> _converter;

        public CollectionTypeProperty(IList<T> collection, IValueConverter<T> converter)
        {
            _collection = collection;
            _converter = converter;
        }

        public T Value
        {
            get
            {
                T item = _collection.OfType<U>().FirstOrDefault();
                return _converter != null ? _converter.PropertyGetConverter(item) : item;
            }
            set
            {
                T item = _converter != null ? (T)_converter.PropertySetConverter(value) : value;
                for (int i = 0; i < _collection.Count; i++)
                {
                    if (_collection[i] is U)
                    {
                        _collection[i] = item;
                        return;
                    }
                }
                _collection.Add(item);
            }
        }
    }
}
