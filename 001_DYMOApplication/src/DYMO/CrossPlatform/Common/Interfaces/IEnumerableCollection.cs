using System.Collections.Generic;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// List that views can bind to; EnumerableCollection implements it.
    /// </summary>
    public interface IEnumerableCollection<T> : IList<T>
    {
    }
}
