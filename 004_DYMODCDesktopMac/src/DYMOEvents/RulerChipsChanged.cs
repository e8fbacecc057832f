using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// The marks the rulers show changed; null clears them.
    /// </summary>
    public class RulerChipsChanged : DYMOEvent<List<RulerChip>>
    {
    }
}
