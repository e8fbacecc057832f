namespace DYMO.CrossPlatform.Services.ServiceImplementations.EventService
{
    /// <summary>
    /// How a subscriber is held and called.
    /// </summary>
    public enum EDYMOEventType
    {
        /// <summary>Held strongly and called on the publishing thread.</summary>
        Default,
        /// <summary>Held strongly, so the subscriber lives as long as its subscription.</summary>
        Strong,
        /// <summary>The handler's object is held weakly; the subscription ends when it is collected.</summary>
        Weak,
        /// <summary>Called on the main thread.</summary>
        UIThread,
        /// <summary>Called on a background thread; the publisher does not wait.</summary>
        BackgroundThread,
        /// <summary>Held strongly, for subscribers that live as long as the application.</summary>
        ApplicationScope,
        /// <summary>Called before the other subscribers.</summary>
        Pre,
        /// <summary>Called after the other subscribers.</summary>
        Post
    }
}
