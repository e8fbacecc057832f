using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// An element of the label edit control gives back the cursor it pushed.
    /// </summary>
    public class PopLECCursor : DYMOEvent<CursorPacket>
    {
    }
}
