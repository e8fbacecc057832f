using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The address book columns mapped automatically to an address object.
    /// </summary>
    public class AddressAutoDataMappingAddedEvent : DYMOEvent<List<string>>
    {
    }
}
