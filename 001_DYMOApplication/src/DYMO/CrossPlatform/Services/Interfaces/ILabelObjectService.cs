using System.Collections.Generic;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The selected objects of the current label and the kinds of object a label can take.
    /// </summary>
    public interface ILabelObjectService
    {
        /// <summary>
        /// The selection. Changing the collection publishes CurrentLabelObjectsChangedEvent.
        /// </summary>
        EnumerableCollection<ILabelObject> CurrentLabelObjects { get; }

        IEnumerable<ILabelObjectCapabilities> PotentialLabelObjects { get; }
    }
}
