using System.Collections.Generic;
using System.Collections.ObjectModel;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.CrossPlatform.Common
{
    /// <summary>
    /// Observable list used for collections that views bind to.
    /// </summary>
    public class EnumerableCollection<T> : ObservableCollection<T>, IEnumerableCollection<T>
    {
        public EnumerableCollection()
        {
        }

        public EnumerableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Adds the items at the end, one by one, so each raises CollectionChanged.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
