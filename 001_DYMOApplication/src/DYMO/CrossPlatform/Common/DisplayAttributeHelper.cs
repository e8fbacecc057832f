using System;
using System.Reflection;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;

namespace DYMO.CrossPlatform.Common
{
    public static class DisplayAttributeHelper
    {
        /// <summary>
        /// The localized name that the value's Display attribute names, or null when the value has
        /// no Display attribute.
        /// </summary>
        public static string GetDisplayName<T>(this T value) where T : struct, IConvertible
        {
            DisplayAttribute display = typeof(T).GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();
            return display == null ? null : ResourceHelper.GetResourceLookup(display.ResourceType, display.Name);
        }
    }
}
