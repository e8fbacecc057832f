/*
 * Wraps a label data table in a new table-view data source on every read; the reverse direction is
 * not supported.
 */
using System;
using AppKit;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DataTableToTableViewDataSourceConverter : IValueConverter<NSTableViewDataSource>
    {
        public Func<object, NSTableViewDataSource> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    // The as cast yields null for any source that is not a DataTable, and that
                    // null is handed to the data source.
                    return new DataTableDataSource(obj as DataTable);
                };
            }
        }

        public Func<NSTableViewDataSource, object> PropertySetConverter
        {
            get
            {
                // The exception is raised when the property is read, before any function is
                // returned.
                throw new NotSupportedException();
            }
        }
    }
}
