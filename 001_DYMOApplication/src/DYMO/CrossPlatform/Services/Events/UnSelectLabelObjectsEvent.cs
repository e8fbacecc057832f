using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The label objects with these names are to be unselected.
    /// </summary>
    public class UnSelectLabelObjectsEvent : DYMOEvent<ISet<string>>
    {
    }
}
