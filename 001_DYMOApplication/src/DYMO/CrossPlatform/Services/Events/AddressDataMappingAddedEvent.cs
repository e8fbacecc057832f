using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The name of an address book column mapped to an address object.
    /// </summary>
    public class AddressDataMappingAddedEvent : DYMOEvent<string>
    {
    }
}
