using System.Collections.Generic;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The preferences the consumable service keeps.
    /// </summary>
    public interface IConsumableServicePreferences
    {
        /// <summary>
        /// Setting it publishes UnitOfMeasurementChangedEvent.
        /// </summary>
        EMeasurementType CurrentMeasurementType { get; set; }

        /// <summary>
        /// The custom label infos imported by the user.
        /// </summary>
        List<ILabelInfo<IPaperInfo>> CustomLabels { get; set; }
    }
}
