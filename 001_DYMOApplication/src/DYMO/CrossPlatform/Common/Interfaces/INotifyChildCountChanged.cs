using System;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// An item whose list of children was reloaded, so its count may have changed.
    /// </summary>
    public interface INotifyChildCountChanged
    {
        event EventHandler ChildCountChanged;
    }
}
