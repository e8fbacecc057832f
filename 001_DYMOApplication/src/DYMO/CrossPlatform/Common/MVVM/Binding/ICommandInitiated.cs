using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Something the user does (a click, a menu choice) that starts a bound command.
    /// </summary>
    public interface ICommandInitiated : IDisposable
    {
        event EventHandler OnCommandInitiated;
    }
}
