/*
 * Gives an NSTableView its row count from a DataTable, returning 0 when none was passed. Sort
 * changes are forwarded to the table's delegate when that delegate implements
 * ISortableDataSourceDelegate.
 */
using AppKit;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.DCDesktop.Mac.DataSources
{
    public class DataTableDataSource : NSTableViewDataSource
    {
        private DataTable _dataTable;

        public DataTableDataSource(DataTable dataTable)
        {
            this._dataTable = dataTable;
        }

        [Export("numberOfRowsInTableView:")]
        public override nint GetRowCount(NSTableView tableView)
        {
            return this._dataTable == null ? 0 : this._dataTable.Rows.Count;
        }

        [Export("tableView:sortDescriptorsDidChange:")]
        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            // Only the first sort descriptor's key and direction are passed on. An empty
            // descriptor list, or a delegate of another type, leaves the rows unsorted here.
            if (tableView.SortDescriptors != null
                && tableView.SortDescriptors.Length > 0
                && tableView.Delegate is ISortableDataSourceDelegate)
            {
                ((ISortableDataSourceDelegate)tableView.Delegate).Sort(tableView.SortDescriptors[0].Key, tableView.SortDescriptors[0].Ascending);
            }
        }
    }
}
