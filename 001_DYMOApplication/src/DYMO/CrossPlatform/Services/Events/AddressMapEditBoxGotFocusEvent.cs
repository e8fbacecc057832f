using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The address mapping edit box got the keyboard focus.
    /// </summary>
    public class AddressMapEditBoxGotFocusEvent : DYMOEvent<bool>
    {
    }
}
