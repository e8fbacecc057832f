using System.Linq;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;

namespace DYMO.DCDesktop.Mac.Converters
{
    /// <summary>
    /// Rebuilds the table's columns to fit the imported data, then supplies a new data source for
    /// it.
    /// </summary>
    public class ImportDataTableToTableViewDataSourceConverter : IValueConverter<NSTableViewDataSource>
    {
		public ImportDataTableToTableViewDataSourceConverter(NSTableView tableVW, bool withRadioColumn = true)
        {
			_tableVW = tableVW;
			_withRadioColumn = withRadioColumn;
        }

		private NSTableView _tableVW;
		private bool _withRadioColumn;

		public System.Func<object, NSTableViewDataSource> PropertyGetConverter
		{
			get
			{
				return (object obj) =>
				{
					// Anything other than a DataTable becomes null; column creation still runs and
					// adds no data columns.
					var dt = obj as LabelAPI.DataTable;
					CreateColumns(dt);

					return new DataTableDataSource(dt);
				};
			}
		}

		public System.Func<NSTableViewDataSource, object> PropertySetConverter
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		private void CreateColumns(LabelAPI.DataTable dt)
		{
			NSTableColumn col;

			// Column 0 is kept as the radio column; extra columns are cleared when their count
			// differs from the new table's (or always without a radio column), and sorting is
			// reset first because the old descriptors point at removed columns.
			if (!_withRadioColumn || (_tableVW.ColumnCount > 1 && _tableVW.ColumnCount != dt.Columns.Count + 1))
			{
				_tableVW.SortDescriptors = new NSSortDescriptor[0];

				while (_tableVW.ColumnCount > (_withRadioColumn ? 1 : 0))
				{
					_tableVW.RemoveColumn(_tableVW.TableColumns().LastOrDefault());
				}
			}

			// A table with only the radio column gets fresh columns, one per data column.
			if (_tableVW.ColumnCount == 1 || !_withRadioColumn)
			{
				if (dt != null)
				{
					foreach (LabelAPI.DataColumn column in dt.Columns)
					{
						col = new NSTableColumn(column.ColumnName);

						DYMOTableHeaderCell cell = new DYMOTableHeaderCell(column.ColumnName);
						cell.Title = column.ColumnName;
						col.HeaderCell = cell;

						// A single data column is stretched to the table width minus 50, so it
						// fills the space next to the radio column.
						if (dt.Columns.Count == 1)
						{
							col.Width = _tableVW.Frame.Width - 50;
						}

						// Each column sorts ascending by its own title when its header is clicked.
						col.SortDescriptorPrototype = new NSSortDescriptor(col.Title, true);

						_tableVW.AddColumn(col);
					}
				}

				if (_withRadioColumn)
				{
					// Column 0 is the radio column, so its header stays blank.
					_tableVW.TableColumns()[0].HeaderCell = new DYMOTableHeaderCell(string.Empty);
				}
			}
			else
			{
				var columns = _tableVW.TableColumns();
				// Existing columns are renamed in place; the index shifts by one past the radio
				// column.
				for (int i = _withRadioColumn ? 1 : 0; i < _tableVW.ColumnCount; i++)
				{
					col = columns[i];
					col.Title = dt.Columns[i - 1].ColumnName;
					col.Identifier = dt.Columns[i - 1].ColumnName;
					col.HeaderCell.Title = dt.Columns[i - 1].ColumnName;
					col.SortDescriptorPrototype = new NSSortDescriptor(col.Title, true);
				}
			}

			// The header is redrawn to show the new titles.
			_tableVW.HeaderView.NeedsDisplay = true;
		}
	}
}
