using System;
using System.Linq.Expressions;
using DYMO.Application.Mac.MVVM.Binding;
using DYMO.Application.Mac.MVVM.Binding.ControlChangeNotifications;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using AppKit;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings
{
    /// <summary>
    /// Extension methods for easier and more concise binding statements.
    /// </summary>
    public static class BindingExtensions
    {
        /// <summary>
        /// Sets the Source object and property for the binding.
        /// </summary>
        /// <param name="binding">Binding instance to extend</param>
        /// <param name="obj">Object to bind to</param>
        /// <param name="propName">Property name of the source property to bind to</param>
        /// <returns>Returns same binding object, extended with source</returns>
        public static Binding<DEST> FromSource<DEST>(this Binding<DEST> binding, NSObject obj, string propName)
        {
            binding.Source = obj;
            binding.SourcePropName = propName;

            // Both FromSource and ToDestination set the same resolver, so the order in which they
            // are chained does not matter and calling only one still gives the binding a way to
            // find change notifications.
            binding.NotificationResolver = GetPropertyChangedNotification;
            return binding;
        }

        /// <summary>
        /// Sets the Destination object and property for the binding.
        /// </summary>
        /// <param name="binding">Binding instance to extend</param>
        /// <param name="obj">Object to bind to</param>
        /// <param name="propName">Property name of the destination property to bind to</param>
        /// <returns>Returns same binding object, extended with destination</returns>
        public static Binding<DEST> ToDestination<DEST>(this Binding<DEST> binding, NSObject obj, string propName)
        {
            binding.Destination = obj;
            binding.DestinationPropName = propName;

            // Same resolver as FromSource, so a binding built only with ToDestination can still
            // observe the destination control.
            binding.NotificationResolver = GetPropertyChangedNotification;
            return binding;
        }

        /// <summary>
        /// Source given as an expression, for example FromSource(vm, x => x.Printer.Name); a
        /// control on either end is watched through its change notification.
        /// </summary>
        public static Binding<T> FromSource<T, TSource, TProp>(this Binding<T> binding, TSource obj, Expression<Func<TSource, TProp>> property)
        {
            binding.NotificationResolver = GetPropertyChangedNotification;
            return binding.FromSource(obj, PropertyPath.FromExpression(property));
        }

        public static Binding<T> ToDestination<T, TDest, TProp>(this Binding<T> binding, TDest obj, Expression<Func<TDest, TProp>> property)
        {
            binding.NotificationResolver = GetPropertyChangedNotification;
            return binding.ToDestination(obj, PropertyPath.FromExpression(property));
        }

        /// <summary>
        /// Resolves the property changed notification for the given object.
        /// </summary>
        /// <param name="target">Object for which to get the notification</param>
        /// <returns>Resolved notification</returns>
        static IPropertyChangedNotification GetPropertyChangedNotification(object target)
        {
            // Only NSObject targets can carry a control notification; any other object yields
            // null, meaning the binding has no change notification for that side.
            if(!(target is NSObject obj))
                return null;

            // Controls the factory does not support throw NotSupportedException; that is turned
            // into null so an unsupported control yields no notification instead of failing the
            // whole binding.
            try
            {
                return ControlChangedNotificationFactory.CreateControlPropertyChanged(obj);   
            }
            catch(NotSupportedException)
            {
                return null;    
            }
        }

        /// <summary>
        /// Sets the NSButton to bind to
        /// </summary>
        /// <param name="binding">Binding instance to extend</param>
        /// <param name="button">NSButton to bind to</param>
        /// <returns>Returns same binding object, extended with notification</returns>
        public static CommandBinding WhenButtonPressed(this CommandBinding binding, NSButton button)
        {
            // Each of these helpers replaces any notification set earlier, so only the last
            // When... call on a binding takes effect.
            binding.Notification = new ButtonClickedNotification(button);
            return binding;
        }

        /// <summary>
        /// Sets the NSMenuItem to bind to
        /// </summary>
        /// <param name="binding">Binding instance to extend</param>
        /// <param name="menuItem">NSMenuItem to bind to</param>
        /// <returns>Returns same binding object, extended with notification</returns>
        public static CommandBinding WhenMenuItemClicked(this CommandBinding binding, NSMenuItem menuItem)
        {
            binding.Notification = new MenuItemClickedNotification(menuItem);
            return binding;
        }
        
        /// <summary>
        /// Sets the NSTextField to bind to
        /// </summary>
        /// <param name="binding">Binding instance to extend</param> 
        /// <param name="textField">NSTextField to bind to</param>
        /// <returns>Returns same binding object, extended with notification</returns>
        public static CommandBinding WhenTextFieldClicked(this CommandBinding binding, NSTextField textField)
        {
            // The command fires on the text field's own notification, as the name
            // TextFieldClickedNotification suggests, not on a change to a bound property.
            binding.Notification = new TextFieldClickedNotification(textField);
            return binding;
        }
    }
}
