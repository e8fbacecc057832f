using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Tells a binding that the value of an object that has no PropertyChanged event (a control)
    /// has changed.
    /// </summary>
    public interface IPropertyChangedNotification : IDisposable
    {
        event EventHandler OnValueChanged;
    }
}
