/*
 * Maps a roll-validity value to its display name for binding, and maps any string back to an empty
 * string.
 */
namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    using System;
    using DYMO.CrossPlatform.Common.MVVM.Binding;
    using DYMO.LabelAPI;
    using CPCommon = DYMO.CrossPlatform.Common;

    /// <summary>
    /// Converts a <see cref="ERollValidity"/> to <see cref="string" /> using property <see cref="PropertyGetConverter" />.
    /// </summary>
    internal class RollValidityToStringConverter : IValueConverter<string>
    {                
        public Func<object, string> PropertyGetConverter
        {
            get
            {
                // Each read of the property builds a new delegate.
                return (object p) =>
                {
                    // Unboxing a null p throws NullReferenceException, and a boxed value of any
                    // other type throws InvalidCastException.
                    return CPCommon.DisplayAttributeHelper.GetDisplayName((ERollValidity)p);
                };
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return (string p) =>
                {
                    // The incoming string is ignored.
                    return String.Empty;
                };
            }
        }
    }
}
