namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Hands out the application's events, one instance per event class.
    /// </summary>
    public interface IDYMOEventService
    {
        TEvent GetEvent<TEvent>() where TEvent : class, new();
    }
}
