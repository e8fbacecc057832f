using AppKit;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A mouse event seen by the main window, passed on to the controls that follow the mouse.
    /// </summary>
    public class WindowMouseEvent : DYMOEvent<NSEvent>
    {
    }
}
