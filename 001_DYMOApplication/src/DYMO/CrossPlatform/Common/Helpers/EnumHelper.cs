using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.CrossPlatform.Common.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The values of the enum, in declaration order, as a new array.
        /// </summary>
        public static T[] Values<T>() where T : struct, Enum
        {
            return Enum.GetValues<T>();
        }

        /// <summary>
        /// The values of the enum, in declaration order, read as they are enumerated.
        /// </summary>
        public static IEnumerable<T> EnumerateValues<T>() where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
