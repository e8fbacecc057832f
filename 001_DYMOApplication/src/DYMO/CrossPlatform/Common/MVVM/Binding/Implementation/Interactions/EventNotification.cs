using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Interactions
{
    /// <summary>
    /// Hooks a named event of any delegate type on an object and reports each raise both as a
    /// value change and as a command start. Dispose unhooks it.
    /// </summary>
    public class EventNotification : IPropertyChangedNotification, ICommandInitiated
    {
        private object _target;
        private readonly EventInfo _eventInfo;
        private readonly Delegate _handler;

        public EventNotification(object target, string eventName)
        {
            _target = target;
            _eventInfo = target.GetType().GetEvent(eventName)
                ?? throw new ArgumentException($"{target.GetType().Name} has no event {eventName}");

            // The handler takes the event's own parameters and ignores them.
            ParameterExpression[] parameters = _eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            MethodCallExpression call = Expression.Call(Expression.Constant(this), typeof(EventNotification).GetMethod(nameof(Raise), BindingFlags.NonPublic | BindingFlags.Instance));
            _handler = Expression.Lambda(_eventInfo.EventHandlerType, call, parameters).Compile();
            _eventInfo.AddEventHandler(_target, _handler);
        }

        private void Raise()
        {
            OnValueChanged?.Invoke(_target, EventArgs.Empty);
            OnCommandInitiated?.Invoke(_target, EventArgs.Empty);
        }

        #region IPropertyChangedNotification, ICommandInitiated implementation

        public event EventHandler OnValueChanged;

        public event EventHandler OnCommandInitiated;

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            if (_target != null)
            {
                _eventInfo.RemoveEventHandler(_target, _handler);
                _target = null;
            }
        }

        #endregion
    }
}
