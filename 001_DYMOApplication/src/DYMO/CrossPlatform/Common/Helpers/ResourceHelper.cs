using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace DYMO.CrossPlatform.Common.Helpers
{
    public static class ResourceHelper
    {
        /// <summary>
        /// The text of the key in a resource class (a *Loc class with its static ResourceManager
        /// and Culture), in the class's culture; a class without a ResourceManager gives the static
        /// property of that name. A key the resources lack is returned as it is.
        /// </summary>
        public static string GetResourceLookup(Type resourceType, string key)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var manager = (ResourceManager)resourceType.GetProperty("ResourceManager", flags)?.GetValue(null);
            if (manager == null)
                return (string)resourceType.GetProperty(key, flags)?.GetValue(null) ?? key;
            var culture = (CultureInfo)resourceType.GetProperty("Culture", flags)?.GetValue(null);
            return manager.GetString(key, culture) ?? key;
        }
    }
}
