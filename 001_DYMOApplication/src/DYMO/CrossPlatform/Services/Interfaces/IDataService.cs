using DYMO.LabelAPI;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The data table behind the label and the row shown on it. Setting the table publishes
    /// DataTableChangedEvent; setting the row publishes CurrentRowChangedEvent.
    /// </summary>
    public interface IDataService
    {
        DataTable CurrentDataTable { get; set; }

        int CurrentRow { get; set; }

        /// <summary>
        /// Removes the column from the current table and the mappings to it from the objects of
        /// the current label. A null column changes nothing.
        /// </summary>
        void RemoveColumnFromCurrentDataTable(DataColumn column);
    }
}
