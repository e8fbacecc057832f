using System;

namespace DYMO.CrossPlatform.Common
{
    /// <summary>
    /// The values of an enum, read once per enum type.
    /// </summary>
    public static class EnumCache<T> where T : struct, Enum
    {
        private static readonly T[] Values = Enum.GetValues<T>();

        /// <summary>
        /// A copy of the values, in declaration order, so callers may change it.
        /// </summary>
        public static T[] GetValues() => (T[])Values.Clone();
    }
}
