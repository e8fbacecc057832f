using System.Collections.Generic;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Fills the mapped objects of a label from a data table.
    /// </summary>
    public interface IDataMappingHelper
    {
        /// <summary>
        /// Maps the objects of the label to the current row of the data service.
        /// </summary>
        void ApplyMappings(ILabel<ILayoutManager> label, DataTable dataTable, DataMappingKind kind);

        /// <summary>
        /// One copy of the label per row, its mapped objects filled from that row; the label
        /// itself when there is no table or no row.
        /// </summary>
        IEnumerable<ILabel<ILayoutManager>> GetMappedLabels(ILabel<ILayoutManager> label, DataTable dataTable);

        /// <summary>
        /// The name of the first object of the current label mapped to a column of the table, or
        /// null.
        /// </summary>
        string GetMappedLabelObjectName(DataTable dataTable);
    }
}
