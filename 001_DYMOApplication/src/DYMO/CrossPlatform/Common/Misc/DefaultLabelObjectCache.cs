using System;
using System.Collections.Concurrent;

namespace DYMO.CrossPlatform.Common.Misc
{
    /// <summary>
    /// The default label objects of the preferences, as their XML by kind of object, so that
    /// each is read from the preferences once. Clear it when the preferences are reset.
    /// </summary>
    public static class DefaultLabelObjectCache
    {
        private static readonly ConcurrentDictionary<Type, string> Defaults = new ConcurrentDictionary<Type, string>();

        public static string GetOrAdd(Type kind, Func<Type, string> read) => Defaults.GetOrAdd(kind, read);

        public static void Set(Type kind, string xml) => Defaults[kind] = xml;

        public static void Clear() => Defaults.Clear();
    }
}
