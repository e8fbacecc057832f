using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The address mapping edit box is to be reset.
    /// </summary>
    public class ResetAddressMapEditBoxEvent : DYMOEvent<bool>
    {
    }
}
