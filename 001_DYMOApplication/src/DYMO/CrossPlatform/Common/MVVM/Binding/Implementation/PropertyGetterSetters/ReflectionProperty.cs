namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.PropertyGetterSetters
{
    /// <summary>
    /// Reads and writes a property path of an object by reflection, through the converter when
    /// one is given.
    /// </summary>
    public class ReflectionProperty<T> : IPropertyGetterSetter<T>
    {
        private readonly object _obj;
        private readonly string _propName;
        private readonly IValueConverter<T> _converter;

        public ReflectionProperty(object obj, string propName, IValueConverter<T> converter)
        {
            _obj = obj;
            _propName = propName;
            _converter = converter;
        }

        public T Value
        {
            get
            {
                object value = PropertyPath.GetValue(_obj, _propName);
                return _converter != null ? _converter.PropertyGetConverter(value) : (T)value;
            }
            set
            {
                PropertyPath.SetValue(_obj, _propName, _converter != null ? _converter.PropertySetConverter(value) : value);
            }
        }
    }
}
