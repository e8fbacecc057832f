using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services
{
    /// <summary>
    /// The data mapping edit box closed.
    /// </summary>
    public class CloseMapEditBox : DYMOEvent<bool>
    {
    }
}
