/*
 * Fills the data-mapped objects of a label from one row of a DataTable. That row is either the
 * data service's current row, for the label being shown, or each row in turn, for printing copies
 * of the label. Mappable objects map themselves through MapData. Address objects also take their
 * text from an address-book column named after them.
 */
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    [DYMOExport(typeof(IDataMappingHelper))]
    public class DataMappingHelper : IDataMappingHelper
    {
        public void ApplyMappings(ILabel<ILayoutManager> label, DataTable dataTable, DataMappingKind kind)
        {
            if (label == null)
                return;
            // With no table, or a row index outside the table, the label is mapped with a null
            // row.
            int row = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value.CurrentRow;
            MapRow(label, dataTable, dataTable != null && row >= 0 && row < dataTable.Rows.Count ? dataTable.Rows[row] : null);
        }

        public IEnumerable<ILabel<ILayoutManager>> GetMappedLabels(ILabel<ILayoutManager> label, DataTable dataTable)
        {
            // Without rows, the label itself is returned rather than a copy.
            if (dataTable == null || dataTable.Rows.Count == 0)
                return new List<ILabel<ILayoutManager>> { label };

            var labels = new List<ILabel<ILayoutManager>>();
            foreach (DataRow row in dataTable.Rows)
            {
                // Each row maps onto its own clone, so the original label keeps its content. Three
                // rows give three labels in row order.
                var copy = (ILabel<ILayoutManager>)label.Clone();
                MapRow(copy, dataTable, row);
                labels.Add(copy);
            }
            return labels;
        }

        public string GetMappedLabelObjectName(DataTable dataTable)
        {
            ILabel<ILayoutManager> label = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel;
            if (dataTable == null || label == null)
                return null;
            var columns = dataTable.Columns.Select(c => c.ColumnName).ToList();
            // This is the first object in layout order that maps any column of the table. It is
            // null when none does.
            return label.LayoutManager.LabelObjects
                .FirstOrDefault(o => o is IDataMappable m && m.GetMappedColumns().Any(columns.Contains))?.Name;
        }

        private static void MapRow(ILabel<ILayoutManager> label, DataTable dataTable, DataRow row)
        {
            foreach (IDataMappable mappable in label.LayoutManager.LabelObjects.OfType<IDataMappable>())
                mappable.MapData(dataTable, row);
            foreach (IAddressObject address in label.LayoutManager.LabelObjects.OfType<IAddressObject>())
            {
                string column = AddressBookColumn(address, dataTable);
                // Without a row, or without a matching column, the address text is left as it is.
                if (column != null && row != null)
                    address.FormattedText.SetString(row[column]);
            }
        }

        /// <summary>
        /// The column that holds the text of an address object filled from the address book:
        /// "AddressBook_" plus the object's name; null when the table has none.
        /// </summary>
        private static string AddressBookColumn(ILabelObject labelObject, DataTable dataTable)
        {
            string column = DataTable.ADDRESS_BOOK_PREFIX + labelObject.Name;
            return labelObject is IAddressObject && dataTable != null && dataTable.HasMyAddressBookColumn(column) ? column : null;
        }
    }
}
