using System;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Marks a preference whose value is published with that event when the preferences are
    /// reset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PreferenceAttribute : Attribute
    {
        public PreferenceAttribute(Type eventType)
        {
            EventType = eventType;
        }

        public Type EventType { get; }
    }
}
