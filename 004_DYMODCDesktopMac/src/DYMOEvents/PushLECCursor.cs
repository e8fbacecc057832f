using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// An element of the label edit control asks for its cursor to be shown (pushed on the cursor stack).
    /// </summary>
    public class PushLECCursor : DYMOEvent<CursorPacket>
    {
    }
}
