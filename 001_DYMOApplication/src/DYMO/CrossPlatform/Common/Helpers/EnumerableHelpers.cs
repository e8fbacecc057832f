using System.Collections.Generic;

namespace DYMO.CrossPlatform.Common.Helpers
{
    public static class EnumerableHelpers
    {
        /// <summary>
        /// The position of the first item equal to value, or -1.
        /// </summary>
        public static int IndexOf<T>(IEnumerable<T> items, T value)
        {
            int index = 0;
            foreach (T item in items)
            {
                if (EqualityComparer<T>.Default.Equals(item, value))
                    return index;
                index++;
            }
            return -1;
        }
    }
}
