using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.EventService
{
    /// <summary>
    /// An application event with a payload of type T. Subscribe returns a ticket that
    /// Unsubscribe takes back.
    /// </summary>
    public class DYMOEvent<T>
    {
        #region nested types

        /// <summary>
        /// One subscription; it is also the ticket handed to the subscriber.
        /// </summary>
        private class Subscription
        {
            public Action<T> Action;
            public WeakReference Target;
            public MethodInfo Method;
            public EDYMOEventType EventType;
            public string Filter;

            /// <summary>
            /// The handler, or null once the object of a weak handler is collected.
            /// </summary>
            public Action<T> GetAction()
            {
                if (Target == null)
                    return Action;
                object target = Target.Target;
                return target == null ? null : (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), target, Method);
            }
        }

        #endregion

        #region fields

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        #endregion

        #region properties

        /// <summary>
        /// The tickets of the live subscriptions.
        /// </summary>
        public IEnumerable<object> Subscribers
        {
            get
            {
                lock (_subscriptions)
                {
                    return _subscriptions.Where(s => s.Target == null || s.Target.IsAlive).ToList();
                }
            }
        }

        #endregion

        #region methods

        /// <param name="filter">When set, the subscriber gets only the publishes that name this
        /// filter or none.</param>
        /// <returns>The ticket to unsubscribe with.</returns>
        public object Subscribe(Action<T> action, EDYMOEventType eventType = EDYMOEventType.Default, string filter = null)
        {
            var subscription = new Subscription { EventType = eventType, Filter = filter };
            // A weak subscription of a static handler has no object to hold weakly.
            if (eventType == EDYMOEventType.Weak && action.Target != null)
            {
                subscription.Target = new WeakReference(action.Target);
                subscription.Method = action.Method;
            }
            else
                subscription.Action = action;

            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return subscription;
        }

        /// <returns>Null, the ticket's value once it is spent: callers clear their ticket with it.</returns>
        public object Unsubscribe(object ticket)
        {
            lock (_subscriptions)
            {
                _subscriptions.Remove(ticket as Subscription);
            }
            return null;
        }

        /// <summary>
        /// Calls the Pre subscribers, then the others in the order they subscribed, then the Post
        /// subscribers.
        /// </summary>
        /// <param name="filter">When set, only the subscribers without a filter or with this one
        /// are called.</param>
        /// <param name="sender">The publisher; its own handlers are not called.</param>
        public void Publish(T payload, string filter = null, object sender = null)
        {
            List<Subscription> subscriptions;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Target != null && !s.Target.IsAlive);
                subscriptions = _subscriptions
                    .Where(s => filter == null || s.Filter == null || s.Filter == filter)
                    .OrderBy(s => s.EventType == EDYMOEventType.Pre ? 0 : s.EventType == EDYMOEventType.Post ? 2 : 1)
                    .ToList();
            }

            foreach (Subscription subscription in subscriptions)
            {
                Action<T> action = subscription.GetAction();
                if (action == null || (sender != null && ReferenceEquals(action.Target, sender)))
                    continue;

                switch (subscription.EventType)
                {
                    case EDYMOEventType.UIThread:
                        ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(() => action(payload));
                        break;
                    case EDYMOEventType.BackgroundThread:
                        Task.Run(() => action(payload)).ContinueWith(t => DYMOLog.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        #endregion
    }
}
