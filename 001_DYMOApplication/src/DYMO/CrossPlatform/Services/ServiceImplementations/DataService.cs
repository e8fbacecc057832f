/*
 * Holds the DataTable that labels are filled from and the index of the row being shown. Changes
 * are announced with DataTableChangedEvent and CurrentRowChangedEvent. Setting a table resets the
 * row and publishes both events. Removing a column also drops that column's mappings from the
 * current label's objects.
 */
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    [DYMOServiceExport(typeof(IDataService))]
    public class DataService : IDataService
    {
        #region fields

        private DataTable _currentDataTable;
        /// <summary>
        /// Not checked against the table's row count here; DataMappingHelper maps a null row for an
        /// index outside the table.
        /// </summary>
        private int _currentRow;

        #endregion

        #region properties

        private IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        /// <summary>
        /// Setting a table, or null, starts again at its first row.
        /// </summary>
        public DataTable CurrentDataTable
        {
            get => _currentDataTable;
            set
            {
                _currentDataTable = value;
                _currentRow = 0;
                // Published even when the same table is set again. CurrentRow, in contrast, stays
                // quiet on an unchanged value.
                EventService.GetEvent<DataTableChangedEvent>().Publish(value);
                EventService.GetEvent<CurrentRowChangedEvent>().Publish(_currentRow);
            }
        }

        public int CurrentRow
        {
            get => _currentRow;
            set
            {
                if (_currentRow == value)
                    return;
                _currentRow = value;
                EventService.GetEvent<CurrentRowChangedEvent>().Publish(value);
            }
        }

        #endregion

        #region methods

        public void RemoveColumnFromCurrentDataTable(DataColumn column)
        {
            // When Remove reports the column was not in the table, neither the mappings nor the
            // event are touched.
            if (column == null || _currentDataTable == null || !_currentDataTable.Columns.Remove(column))
                return;

            ILabel<ILayoutManager> label = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel;
            if (label != null)
            {
                foreach (IDataMappable mappable in label.LayoutManager.LabelObjects.OfType<IDataMappable>())
                {
                    // Only objects that map the removed column lose a mapping, so no object is
                    // left naming a column the table lacks.
                    if (mappable.GetMappedColumns().Contains(column.ColumnName))
                        mappable.RemoveMapping(column.ColumnName);
                }
            }
            // Published after the mappings are gone, so listeners see the table and the label
            // objects in agreement.
            EventService.GetEvent<DataTableChangedEvent>().Publish(_currentDataTable);
        }

        #endregion
    }
}
