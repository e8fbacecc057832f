/*
 * Notification event whose payload carries a message and a duration; both stay settable after the
 * primary constructor fills them.
 */
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using System;

namespace DYMO.DCDesktop.Events
{
    public class ShowNotificationEvent : DYMOEvent<NotificationArgs> { }

    public class NotificationArgs(string message, TimeSpan duration)
    {
        public string Message { get; set; } = message;
        public TimeSpan Duration { get; set; } = duration;
    }
}
