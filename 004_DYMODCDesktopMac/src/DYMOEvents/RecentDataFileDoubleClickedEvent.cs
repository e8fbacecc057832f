using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A recently used data file was double-clicked in the import page.
    /// </summary>
    public class RecentDataFileDoubleClickedEvent : DYMOEvent<DataFileWrapper>
    {
    }
}
