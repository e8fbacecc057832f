using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The address mapping edit box lost the keyboard focus.
    /// </summary>
    public class AddressMapEditBoxLostFocusEvent : DYMOEvent<bool>
    {
    }
}
