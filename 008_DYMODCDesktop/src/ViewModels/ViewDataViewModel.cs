/*
 * Supplies a filtered view of the current data table for display, plus a close command that raises
 * Completed. Every read of DataTable clones CurrentDataTable again and strips address-book columns
 * and empty rows from that clone.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("ViewData", "ViewData")]
    public class ViewDataViewModel : BaseViewModelWithServices, ICloseableDialog
    {
        private DelegateCommand _closeCommand;

        public event EventHandler Completed;

        public DataTable DataTable
        {
            get
            {
                // If Clone returns something other than a DataTable, the current table is returned
                // unfiltered.
                var tempDatatable = DataService.CurrentDataTable.Clone() as DataTable;
                if (tempDatatable == null)
                    return DataService.CurrentDataTable;

                // ToList takes a snapshot of the matches, so removing columns does not change the
                // collection being enumerated; rows are handled the same way.
                foreach (var addressColumn in tempDatatable.Columns.Where(x => x.ColumnName.StartsWith("AddressBook_")).ToList())
                {
                    tempDatatable.Columns.Remove(addressColumn);
                }

                foreach (var row in tempDatatable.Rows.Where(row => row.IsEmpty()).ToList())
                {
                    tempDatatable.Rows.Remove(row);
                }

                return tempDatatable;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new DelegateCommand(OnClose);
                }

                return _closeCommand;
            }
        }

        private void OnClose()
        {
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }
    }
}
