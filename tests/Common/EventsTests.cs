/*
 * Tests the publish–subscribe event type: tickets that end a subscription, Pre, Default and Post
 * ordering, filtered publishing, and weak subscriptions. The first test reaches the event through
 * the event service from the service locator. The others construct events directly, so they share
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using Xunit;

namespace DYMO.Tests.Common
{
    public class EventsTestEvent : DYMOEvent<int> { }

    public class EventsTests
    {
        private static IDYMOEventService EventService
        {
            get
            {
                // The services assembly is added before each lookup so the locator can find an
                // implementation of IDYMOEventService.
                ServiceLocator.Instance.AddAssemblyToLocator("DYMO.CrossPlatform.Services");
                return ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
            }
        }

        [Fact]
        public void EventReachesSubscribersUntilUnsubscribe()
        {
            var received = new List<int>();
            var ticket = EventService.GetEvent<EventsTestEvent>().Subscribe(received.Add);

            EventService.GetEvent<EventsTestEvent>().Publish(1);
            EventService.GetEvent<EventsTestEvent>().Unsubscribe(ticket);
            EventService.GetEvent<EventsTestEvent>().Publish(2);

            Assert.Equal(new[] { 1 }, received);
            // Unsubscribing removes the entry itself, not just its delivery, so the Subscribers
            // list is empty afterwards.
            Assert.Empty(EventService.GetEvent<EventsTestEvent>().Subscribers);
        }

        [Fact]
        public void PreAndPostSubscribersFrameTheOthers()
        {
            var order = new List<string>();
            var evt = new EventsTestEvent();
            // The subscriptions are made Post, Default, Pre, so the asserted order comes from the
            // event type and not from subscription order.
            evt.Subscribe(_ => order.Add("post"), EDYMOEventType.Post);
            evt.Subscribe(_ => order.Add("default"));
            evt.Subscribe(_ => order.Add("pre"), EDYMOEventType.Pre);

            evt.Publish(0);

            Assert.Equal(new[] { "pre", "default", "post" }, order);
        }

        [Fact]
        public void FilteredPublishSkipsOtherFilters()
        {
            var received = new List<string>();
            var evt = new EventsTestEvent();
            evt.Subscribe(_ => received.Add("a"), EDYMOEventType.Default, "a");
            evt.Subscribe(_ => received.Add("b"), EDYMOEventType.Default, "b");
            evt.Subscribe(_ => received.Add("all"));

            // Publishing with filter "a" skips the subscriber filtered on "b" but still calls the
            // unfiltered one.
            evt.Publish(0, "a");

            Assert.Equal(new[] { "a", "all" }, received);
        }

        private class Listener
        {
            /// <summary>
            /// The count is static so it can still be read after the listener object has been
            /// collected.
            /// </summary>
            public static int Calls;

            public void OnEvent(int payload) => Calls++;
        }

        /// <summary>
        /// NoInlining keeps the Listener reference inside this frame, so the test method holds none
        /// when GC.Collect runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SubscribeWeakListener(EventsTestEvent evt)
        {
            evt.Subscribe(new Listener().OnEvent, EDYMOEventType.Weak);
        }

        [Fact]
        public void WeakSubscriptionEndsWhenItsObjectIsCollected()
        {
            var evt = new EventsTestEvent();
            SubscribeWeakListener(evt);
            GC.Collect();
            // Waiting for finalizers after the collect lets collection complete before the
            // publish.
            GC.WaitForPendingFinalizers();

            evt.Publish(0);

            Assert.Equal(0, Listener.Calls);
            // After the publish, the subscription whose target was collected is gone from
            // Subscribers.
            Assert.Empty(evt.Subscribers);
        }
    }
}
