using System;
using System.Collections.Concurrent;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.EventService
{
    [DYMOServiceExport(typeof(IDYMOEventService))]
    public class DYMOEventService : IDYMOEventService
    {
        private readonly ConcurrentDictionary<Type, object> _events = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// The event of that class, created on first request; every caller gets the same one.
        /// </summary>
        public TEvent GetEvent<TEvent>() where TEvent : class, new()
        {
            return (TEvent)_events.GetOrAdd(typeof(TEvent), _ => new TEvent());
        }
    }
}
