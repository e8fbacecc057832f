using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A list of texts (file paths) kept under one preference key, one text per line, latest
    /// first.
    /// </summary>
    internal static class PreferenceList
    {
        private static IApplicationPreferenceHelper Helper => ServiceLocator.Instance.CreateTypeFromInterface<IApplicationPreferenceHelper>();

        public static List<string> Get(string key) =>
            (Helper.GetValueOrDefault(key, string.Empty) ?? string.Empty).Split('\n').Where(s => s.Length > 0).ToList();

        public static void Set(string key, IEnumerable<string> items) => Helper.AddOrUpdateValue(key, string.Join("\n", items));

        /// <summary>
        /// Puts the item first; an item already listed moves. Beyond maxCount the oldest go.
        /// </summary>
        public static void AddFirst(string key, string item, int maxCount)
        {
            List<string> items = Get(key);
            items.Remove(item);
            items.Insert(0, item);
            Set(key, items.Take(maxCount));
        }

        public static void Remove(string key, string item)
        {
            List<string> items = Get(key);
            if (items.Remove(item))
                Set(key, items);
        }
    }
}
