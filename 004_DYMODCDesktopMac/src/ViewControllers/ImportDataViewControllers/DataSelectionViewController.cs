/*
 * Shows an imported data table with a radio column for each row, a select-all checkbox, a
 * table-name combo box and a first-row-as-header switch, and mirrors the chosen rows into the view
 * model as a list of row indices. The chosen indices live in SelectedIndexCollection, and
 * SelectedIndexes_CollectionChanged copies them to ViewModel.SelectedIndices and enables Import
 * when at least one is chosen. Clicks on radios select table rows, and SelectionDidChange then
 * toggles each selected row's index. The select-all checkbox replaces or clears the collection and
 * drives the table selection itself, with a guard flag so SelectionDidChange does not undo its
 * work.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers
{
    [Register("DataSelectionViewController")]
    public class DataSelectionViewController : BaseVMNoNewViewController<DataSelectionViewModel>, INSTableViewDelegate
    {
        #region Private fields

        /// <summary>
        /// Chosen rows, stored as positions in ViewModel.DataTable.Rows; assign through
        /// SelectedIndexCollection so the change handler stays attached to whichever instance is
        /// current.
        /// </summary>
        private EnumerableCollection<int> _selectedIndexCollection;
        /// <summary>
        /// SelectionDidChange sets this to false while it updates the checkbox, so unchecking there
        /// does not clear the indices the table selection just built; it goes back to true right
        /// after.
        /// </summary>
        private bool _resetIndexCollection = true;
        /// <summary>
        /// Raised while the select-all checkbox drives the table selection, so that
        /// SelectionDidChange does not toggle indices the checkbox has already set.
        /// </summary>
        private bool _syncingTableSelection;

        #endregion
        /// <summary>
        /// Each constructor (native handle, coder, or the "DataSelectionView" nib) runs Initialize,
        /// so SelectedIndexCollection is never null once constructed.
        /// </summary>
        public DataSelectionViewController(NativeHandle handle) : base(handle) => Initialize();

        [Export("initWithCoder:")]
        public DataSelectionViewController(NSCoder coder) : base(coder) => Initialize();

        public DataSelectionViewController() : base("DataSelectionView", NSBundle.MainBundle) => Initialize();

        /// <summary>
        /// The setter moves the CollectionChanged subscription from the old collection to the new
        /// one, so a discarded instance stops reaching the view model. Replacing the collection
        /// does not itself run the handler, so code that swaps it calls
        /// SelectedIndexes_CollectionChanged directly.
        /// </summary>
        private EnumerableCollection<int> SelectedIndexCollection
        {
            get => _selectedIndexCollection;
            set
            {
                if (_selectedIndexCollection != null)
                {
                    _selectedIndexCollection.CollectionChanged -= SelectedIndexes_CollectionChanged;
                }

                _selectedIndexCollection = value;

                if (_selectedIndexCollection != null)
                {
                    _selectedIndexCollection.CollectionChanged += SelectedIndexes_CollectionChanged;
                }
            }
        }

        private void Initialize()
        {
            SelectedIndexCollection = new EnumerableCollection<int>();
        }

        /// <summary>
        /// Applies styles and localized text, fills the combo box with the table names, swaps in a
        /// 34-point-high header view as wide as the old one, and hooks the checkbox and switch
        /// events.
        /// </summary>
        protected override void SetControlProperties()
        {
            _mainView.WantsLayer = true;
            _mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _selectTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
            _selectTextField.StringValue = DataSelectionLoc.SelectRows;

            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = DataSelectionLoc.Cancel;

            _importButton.Text = DataSelectionLoc.Import;
            _firstRowLabel.StringValue = DataSelectionLoc.UseFirstRow;

            _tableNameComboBox.Items = ViewModel.TableNames;
            _tableNameComboBox.RefreshComboBox();

            // Without this the table never calls GetViewForItem or SelectionDidChange, which are
            // exported as delegate selectors.
            _tableView.Delegate = this;
            var headerViewFrame = _tableView.HeaderView.Frame;
            _tableView.HeaderView = new DYMOTableHeaderView(new CGRect(0, 0, headerViewFrame.Size.Width, 34));
            _tableView.RowSizeStyle = NSTableViewRowSizeStyle.Medium;

            _selectAllCheckBox.Text = DataSelectionLoc.SelectAll;
            _selectAllCheckBox.IsCheckedChanged += _selectAllCheckBox_IsCheckedChanged;

            _firstRowHeaderSwitch.OnValueChanged += _firstRowHeaderSwitch_OnValueChanged;
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, "SelectedTable").ToDestination(_tableNameComboBox, "SelectedItem").Bind());
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.UseFirstRowAsHeaders)).ToDestination(_firstRowHeaderSwitch, nameof(_firstRowHeaderSwitch.Checked)).Bind());
            // One-way and on the main thread: each time DataTable changes, the converter builds a
            // new data source for the table view from it.
            Bindings.Add(Binding<NSTableViewDataSource>.Create().FromSource(ViewModel, nameof(ViewModel.DataTable)).ToDestination(_tableView, nameof(_tableView.DataSource)).WithConverter(new ImportDataTableToTableViewDataSourceConverter(_tableView, true)).OneWay().OnMainThread().Bind());
            Bindings.Add(CommandBinding.Create().When(_cancelButton).Execute(ViewModel.CancelCommand).Bind());
            Bindings.Add(CommandBinding.Create().When(_importButton).Execute(ViewModel.ImportCommand).Bind());
        }

        #region Events
        /// <summary>
        /// Takes the row at the given position in the rows' enumeration order and returns the index
        /// Rows.IndexOf reports for it; this is the value stored in SelectedIndexCollection and
        /// checked by the radio cells.
        /// </summary>
        private int GetRowIndexForOrderedRowIndex(int orderedRowIndex)
        {
            var row = ViewModel.DataTable.Rows.ElementAt(orderedRowIndex);
            return ViewModel.DataTable.Rows.IndexOf(row);
        }

        private void SelectedIndexes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ToList hands the view model a new list, so later edits to the collection do not
            // alter the list it already holds.
            ViewModel.SelectedIndices = SelectedIndexCollection.ToList();
            _importButton.Enabled = SelectedIndexCollection.Count > 0;
        }

        /// <summary>
        /// Checking with a table loaded replaces the indices with every row, e.g. 3 rows give {0,
        /// 1, 2}. Unchecking clears them only when the user unchecked; when SelectionDidChange
        /// unchecks because not every row is chosen, the indices are kept.
        /// </summary>
        private void _selectAllCheckBox_IsCheckedChanged(object sender, EventArgs e)
        {
            if (_selectAllCheckBox.IsChecked && ViewModel.DataTable != null)
            {
                SelectedIndexCollection = new EnumerableCollection<int>(Enumerable.Range(0, ViewModel.DataTable.Rows.Count));
                // Called directly because replacing the collection raises no CollectionChanged.
                SelectedIndexes_CollectionChanged(this, null);
            }
            else if (_resetIndexCollection)
            {
                SelectedIndexCollection.Clear();
            }

            // SelectAll and DeselectAll raise SelectionDidChange; the flag stops it toggling
            // indices already set here, which would otherwise remove every index select-all just
            // added.
            _syncingTableSelection = true;
            if (_selectAllCheckBox.IsChecked)
            {
                _tableView.SelectAll(this);
            }
            else
            {
                _tableView.DeselectAll(this);
            }
            _syncingTableSelection = false;
            // Redraws the radio cells from the updated indices.
            _tableView.ReloadData();
        }

        /// <summary>
        /// Because we are switching the table between using headers or not, we need to handle the offset in the SelectedIndexCollection
        /// </summary>
        private void _firstRowHeaderSwitch_OnValueChanged(object sender, EventArgs e)
        {
            // Checked subtracts one from each index and unchecked adds one; e.g. {0, 2} with the
            // switch turned on becomes {-1, 1}, and the filter below leaves {1}.
            int offset = _firstRowHeaderSwitch.Checked ? -1 : 1;
            for (int i = 0; i < SelectedIndexCollection.Count; i++)
            {
                SelectedIndexCollection[i] = SelectedIndexCollection[i] + offset;
            }
            // Drops indices that fell below zero, then pushes the result by hand because replacing
            // the collection raises nothing.
            SelectedIndexCollection = new EnumerableCollection<int>(SelectedIndexCollection.Where(w => w > -1));
            SelectedIndexes_CollectionChanged(this, null);
        }
        #endregion

        #region NSTableViewDelegate

        /// <summary>
        /// Columns with identifier "Radio" get a reusable radio cell; any other column gets a new
        /// read-only text field.
        /// </summary>
        [Export("tableView:viewForTableColumn:row:")]
        public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            if (tableColumn.Identifier == "Radio")
            {
                return GetRadioView(tableView, tableColumn, row);
            }
            return GetTextView(tableView, tableColumn, row);
        }

        private NSView GetRadioView(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // MakeView returns a cell registered under the column identifier; the cast expects a
            // RadioButtonTableCellView.
            RadioButtonTableCellView view = (RadioButtonTableCellView)tableView.MakeView(tableColumn.Identifier, this);

            // Until an index list has been pushed, the view model holds null and every radio shows
            // off.
            if (ViewModel.SelectedIndices == null)
            {
                view.State = NSCellStateValue.Off;
            }
            else
            {
                int rowIndex = GetRowIndexForOrderedRowIndex((int)row);

                view.State = SelectedIndexCollection.Contains(rowIndex) ? NSCellStateValue.On : NSCellStateValue.Off;
            }
            // The cell keeps its table row for Radio_Activated; removing the handler before adding
            // it keeps a reused cell from firing it twice.
            view.Row = (int)row;
            view.Activated -= Radio_Activated;
            view.Activated += Radio_Activated;
            return view;
        }

        private NSView GetTextView(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            NSTextField view = new NSTextField();
            view.Cell = new VerticallyCenteredTextFieldCell();
            view.Identifier = tableColumn.Identifier;
            view.BackgroundColor = NSColor.Clear;
            view.Bordered = false;
            view.Selectable = false;
            view.Editable = false;
            view.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

            // Rows past the end of the data get an empty field; otherwise the column identifier is
            // the key into the row's values.
            if (row < ViewModel.DataTable.Rows.Count())
            {
                view.StringValue = ViewModel.DataTable.Rows.ElementAt((int)row)[tableColumn.Identifier];
            }
            return view;
        }

        /// <summary>
        /// Selects the radio's row, extending the current selection when the radio reports Off and
        /// replacing it otherwise; SelectionDidChange then toggles the matching index.
        /// </summary>
        private void Radio_Activated(object sender, EventArgs e)
        {
            RadioButtonTableCellView radio = sender as RadioButtonTableCellView;
            _tableView.SelectRow(radio.Row, radio.State == NSCellStateValue.Off);
        }

        /// <summary>
        /// Toggles the index of each selected row: absent indices are added, present ones removed.
        /// It then checks the select-all box only when every row is chosen, e.g. 3 of 3, with the
        /// reset flag off so an uncheck keeps the indices. Finally it has the command manager
        /// re-query its commands and redraws the table.
        /// </summary>
        [Export("tableViewSelectionDidChange:")]
        public void SelectionDidChange(NSNotification notification)
        {
            if (!_syncingTableSelection && _tableView.SelectedRowCount > 0)
            {
                foreach (var row in _tableView.SelectedRows)
                {
                    int orderedRowIndex = (int)row;
                    int rowIndex = GetRowIndexForOrderedRowIndex(orderedRowIndex);
                    if (!SelectedIndexCollection.Contains(rowIndex))
                    {
                        SelectedIndexCollection.Add(rowIndex);
                    }
                    else
                    {
                        SelectedIndexCollection.Remove(rowIndex);
                    }
                }
            }
            _resetIndexCollection = false;
            _selectAllCheckBox.IsChecked = SelectedIndexCollection.Count == ViewModel.DataTable.Rows.Count;
            _resetIndexCollection = true;
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
            _tableView.ReloadData();
            _tableView.SetNeedsDisplay();
        }
        #endregion

        #region Outlets

        [Outlet]
        private DYMOButton _cancelButton { get; set; }

        [Outlet]
        private ToggleSwitch _firstRowHeaderSwitch { get; set; }

        [Outlet]
        private NSTextField _firstRowLabel { get; set; }

        [Outlet]
        private DYMOButton _importButton { get; set; }

        [Outlet]
        private NSView _mainView { get; set; }

        [Outlet]
        private DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        private NSTextField _selectTextField { get; set; }

        [Outlet]
        private NSTableHeaderView _tableHeaderView { get; set; }

        [Outlet]
        private StringComboBox _tableNameComboBox { get; set; }

        [Outlet]
        private NSTableView _tableView { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and nulls it, so later access finds null instead of a
        /// disposed object.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_firstRowHeaderSwitch != null)
            {
                _firstRowHeaderSwitch.Dispose();
                _firstRowHeaderSwitch = null;
            }

            if (_firstRowLabel != null)
            {
                _firstRowLabel.Dispose();
                _firstRowLabel = null;
            }

            if (_importButton != null)
            {
                _importButton.Dispose();
                _importButton = null;
            }

            if (_mainView != null)
            {
                _mainView.Dispose();
                _mainView = null;
            }

            if (_selectTextField != null)
            {
                _selectTextField.Dispose();
                _selectTextField = null;
            }

            if (_tableHeaderView != null)
            {
                _tableHeaderView.Dispose();
                _tableHeaderView = null;
            }

            if (_tableNameComboBox != null)
            {
                _tableNameComboBox.Dispose();
                _tableNameComboBox = null;
            }

            if (_tableView != null)
            {
                _tableView.Dispose();
                _tableView = null;
            }

            if (_selectAllCheckBox != null)
            {
                _selectAllCheckBox.Dispose();
                _selectAllCheckBox = null;
            }
        }

        #endregion
    }
}
