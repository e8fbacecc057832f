using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The data table behind the label was replaced or changed.
    /// </summary>
    public class DataTableChangedEvent : DYMOEvent<DataTable>
    {
    }
}
