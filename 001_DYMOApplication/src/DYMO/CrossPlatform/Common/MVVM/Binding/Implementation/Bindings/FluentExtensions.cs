namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings
{
    /// <summary>
    /// Sets the ends of a binding on any object, by property name. BindingExtensions has the
    /// NSObject forms and the property expression forms, which also find the change notifications
    /// of controls.
    /// </summary>
    public static class FluentExtensions
    {
        public static Binding<T> FromSource<T>(this Binding<T> binding, object obj, string propName)
        {
            binding.Source = obj;
            binding.SourcePropName = propName;
            return binding;
        }

        public static Binding<T> ToDestination<T>(this Binding<T> binding, object obj, string propName)
        {
            binding.Destination = obj;
            binding.DestinationPropName = propName;
            return binding;
        }

        /// <summary>
        /// OnDestinationEvent with the binding's value type written out, for example
        /// OnDestinationEvent&lt;bool&gt;(control, "StyleChanged").
        /// </summary>
        public static Binding<T> OnDestinationEvent<T>(this Binding<T> binding, object obj, string eventName)
        {
            return binding.OnDestinationEvent(obj, eventName);
        }
    }
}
