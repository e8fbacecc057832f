/*
 * Shows a contact picker with a table of contacts taken from the view model's data table, a radio
 * column, a search field, a select-all checkbox, import and cancel buttons, and a loading overlay.
 * Bindings push the view model's loading state, contacts, search text and multiple-selection flag
 * into the controls. Selection flows back the other way: each change in the table's selection is
 * written to ViewModel.SelectedIndices, and then commands are asked to requery whether they can
 * run. Cell views are built on demand by the delegate methods, which read values from the contact
 * rows by localized column name. The select-all checkbox and the table selection update each
 * other. The checkbox handler is detached while the code sets the checkbox, so setting it does not
 * trigger another select or deselect.
 */
using System;
using System.Linq;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs;

[Register ("ContactSelectionViewController")]
public class ContactSelectionViewController : BaseVMNoNewViewController<ContactSelectionViewModel>, INSTableViewDelegate
{
	#region Constants

	/// <summary>
	/// These must match the column identifiers in the layout. GetViewForItem and GetTextView switch
	/// on them.
	/// </summary>
	const string CELL_RADIO = "Radio";
	const string CELL_NAME = "Name";
	const string CELL_EMAIL = "Email";
	const string CELL_PHONE = "Phone";
	const string CELL_ADDRESS = "Address";
	const string CELL_FULL_ADDRESS = "Full Address";

	#endregion

	#region Views

	[Outlet]
	AppKit.NSTableColumn _addressColumn { get; set; }

	[Outlet]
	DYMOButton _cancelButton { get; set; }

	[Outlet]
	AppKit.NSTableColumn _emailColumn { get; set; }

	[Outlet]
	AppKit.NSTableColumn _fullAddressColumn { get; set; }

	[Outlet]
	AppKit.NSView _gettingContactsView { get; set; }

	[Outlet]
	AppKit.NSTextField _gettingsContactsTextField { get; set; }

	[Outlet]
	DYMOButton _importButton { get; set; }

	[Outlet]
	AppKit.NSView _mainView { get; set; }

	[Outlet]
	AppKit.NSTableColumn _nameColumn { get; set; }

	[Outlet]
	AppKit.NSTableColumn _phoneColumn { get; set; }

	[Outlet]
	AppKit.NSProgressIndicator _progressIndicator { get; set; }

	[Outlet]
	DYMOTextField _searchTextField { get; set; }

	[Outlet]
	DYMOCheckBox _selectAllCheckBox { get; set; }

	[Outlet]
	AppKit.NSTextField _selectTextField { get; set; }

	[Outlet]
	AppKit.NSTableView _tableView { get; set; }

	void ReleaseDesignerOutlets ()
	{
		if (_addressColumn != null) {
			_addressColumn.Dispose ();
			_addressColumn = null;
		}

		if (_cancelButton != null) {
			_cancelButton.Dispose ();
			_cancelButton = null;
		}

		if (_emailColumn != null) {
			_emailColumn.Dispose ();
			_emailColumn = null;
		}

		if (_fullAddressColumn != null) {
			_fullAddressColumn.Dispose ();
			_fullAddressColumn = null;
		}

		if (_gettingContactsView != null) {
			_gettingContactsView.Dispose ();
			_gettingContactsView = null;
		}

		if (_gettingsContactsTextField != null) {
			_gettingsContactsTextField.Dispose ();
			_gettingsContactsTextField = null;
		}

		if (_importButton != null) {
			_importButton.Dispose ();
			_importButton = null;
		}

		if (_mainView != null) {
			_mainView.Dispose ();
			_mainView = null;
		}

		if (_nameColumn != null) {
			_nameColumn.Dispose ();
			_nameColumn = null;
		}

		if (_phoneColumn != null) {
			_phoneColumn.Dispose ();
			_phoneColumn = null;
		}

		if (_progressIndicator != null) {
			_progressIndicator.Dispose ();
			_progressIndicator = null;
		}

		if (_searchTextField != null) {
			_searchTextField.Dispose ();
			_searchTextField = null;
		}

		if (_selectTextField != null) {
			_selectTextField.Dispose ();
			_selectTextField = null;
		}

		if (_tableView != null) {
			_tableView.Dispose ();
			_tableView = null;
		}

		if (_selectAllCheckBox != null) {
			_selectAllCheckBox.Dispose ();
			_selectAllCheckBox = null;
		}
	}

	#endregion

	private string _searchText;

	/// <summary>
	/// This receives the view model's search text through a one-way binding. Each new value clears
	/// the whole table selection.
	/// </summary>
	public string SearchText
	{
		get => _searchText;
		set
		{
			_searchText = value;
			_tableView.DeselectAll(this);
		}
	}

	#region Constructors

	public ContactSelectionViewController (NativeHandle handle) : base (handle)
	{
		this.Initialize ();
	}

	[Export ("initWithCoder:")]
	public ContactSelectionViewController (NSCoder coder) : base (coder)
	{
		this.Initialize ();
	}

	public ContactSelectionViewController () : base ("ContactSelection", NSBundle.MainBundle)
	{
		this.Initialize ();
	}

	// Shared initialization code
	void Initialize ()
	{
	}
	#endregion

	#region Binding Methods

	/// <summary>
	/// Besides styling, this starts the progress animation; the IsLoading binding only shows or
	/// hides its container. It also subscribes the select-all handler.
	/// </summary>
	protected override void SetControlProperties()
	{
		_mainView.WantsLayer = true;
		_mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

		_selectTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
		_selectTextField.StringValue = ContactSelectionLoc.SelectContacts;

		_searchTextField.PlaceholderString = ContactSelectionLoc.Search;
		_searchTextField.EnableUndoServiceNotification = false;
		_searchTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
		_searchTextField.FocusRingType = NSFocusRingType.None;
		_searchTextField.Layer.CornerRadius = 3.0f;

		_selectAllCheckBox.Text = ContactSelectionLoc.SelectAll;

		_cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
		_cancelButton.Text = ContactSelectionLoc.Cancel;
		_importButton.Text = ContactSelectionLoc.Import;

		_gettingContactsView.WantsLayer = true;
		_gettingContactsView.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

		_gettingsContactsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIDetailColor, UIColors.TextColor);
		_gettingsContactsTextField.StringValue = ContactSelectionLoc.GettingContacts;

		_progressIndicator.UsesThreadedAnimation = true;
		_progressIndicator.StartAnimation(this);

		_nameColumn.Title = ContactSelectionLoc.Name;
		_emailColumn.Title = ContactSelectionLoc.Email;
		_phoneColumn.Title = ContactSelectionLoc.Phone;
		_addressColumn.Title = ContactSelectionLoc.Address;
		_fullAddressColumn.Title = ContactSelectionLoc.FullAddress;

		// Setting the delegate makes the table call the exported GetViewForItem and
		// SelectionDidChange methods below.
		_tableView.Delegate = this;
		var headerViewFrame = _tableView.HeaderView.Frame;
		// The header is replaced by a custom one that is 34 points tall and keeps the old header's
		// width.
		_tableView.HeaderView = new DYMOTableHeaderView(new CGRect(0, 0, headerViewFrame.Size.Width, 34));

		// Each column's header cell is swapped for a DYMOTableHeaderCell with the same title. This
		// runs after the localized titles are assigned above, so those titles carry over.
		foreach (var tableColumn in _tableView.TableColumns())
		{
			var cell = new DYMOTableHeaderCell(tableColumn.HeaderCell.Title);
			cell.Title = tableColumn.HeaderCell.Title;
			tableColumn.HeaderCell = cell;
		}

		_selectAllCheckBox.IsCheckedChanged += _selectAllCheckBox_IsCheckedChanged;
	}

	protected override void InitializeBindings()
	{
		// The value is inverted, so the loading overlay is hidden when IsLoading is false. The
		// update runs on the main thread.
		Bindings.Add(Binding<bool>.Create()
			.FromSource(ViewModel, nameof(ViewModel.IsLoading))
			.ToDestination(_gettingContactsView, nameof(_gettingContactsView.Hidden))
			.WithConverter(new InverseBoolConverter())
			.OneWay()
			.OnMainThread()
			.Bind());
		
		// Every time the view model's Contacts changes, the converter turns it into a new data
		// source for the table. The delegate methods supply the cell views.
		Bindings.Add(Binding<NSTableViewDataSource>.Create()
			.FromSource(ViewModel, nameof(ViewModel.Contacts))
			.ToDestination(_tableView, nameof(_tableView.DataSource))
			.WithConverter(new DataTableToTableViewDataSourceConverter())
			.OneWay()
			.OnMainThread()
			.Bind());

		Bindings.Add(Binding<string>.Create()
			.FromSource(ViewModel, nameof(ViewModel.SearchText))
			.ToDestination(_searchTextField, nameof(_searchTextField.StringValue))
			.WithConverter(new NullToEmptyStringConverter())
			.OnMainThread()
			.Bind());

		// A second binding from the same source feeds this controller's SearchText property, so
		// its setter clears the selection on each search change.
		Bindings.Add(Binding<string>.Create()
			.FromSource(ViewModel, nameof(ViewModel.SearchText))
			.ToDestination(this, nameof(SearchText))
			.OnMainThread()
			.OneWay()
			.Bind());

		// The select-all checkbox is hidden when multiple selection is not allowed.
		Bindings.Add(Binding<bool>.Create()
			.FromSource(ViewModel, nameof(ViewModel.AllowMultipleSelection))
			.ToDestination(_selectAllCheckBox, nameof(_selectAllCheckBox.Hidden))
			.WithConverter(new InverseBoolConverter())
			.OneWay()
			.Bind());

		Bindings.Add(CommandBinding.Create()
			.When(_cancelButton).Execute(ViewModel.CancelCommand)
			.Bind());
		Bindings.Add(CommandBinding.Create()
			.When(_importButton).Execute(ViewModel.ImportCommand)
			.Bind());
	}

	#endregion

	#region Override Methods

	public override void ViewWillAppear()
	{
		base.ViewWillAppear();

		View.Window.RemoveTitlebar();
	}

	#endregion

	#region TableView Delegate Methods

	[Export("tableView:viewForTableColumn:row:")]
	public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
	{
		// The radio column gets a radio cell. Every other identifier gets a text cell.
		if(tableColumn.Identifier == CELL_RADIO)
			return GetRadioView(tableView, tableColumn, row);
		else
			return GetTextView(tableView, tableColumn, row);
	}

	[Export ("tableViewSelectionDidChange:")]
	public void SelectionDidChange(NSNotification notification)
	{
		// The old and new selections are merged so the rows that lost selection and the rows that
		// gained it are both redrawn. Only column 0 is reloaded. For example, old {1,3} and new
		// {3,4} reload rows 1, 3, 3 and 4.
		var lastSelected = ViewModel.SelectedIndices != null ? ViewModel.SelectedIndices.ToList() : new System.Collections.Generic.List<int>();
		var newSelected = new System.Collections.Generic.List<int>();
		if (_tableView.SelectedRowCount > 0)
		{
			foreach (var row in _tableView.SelectedRows)
				newSelected.Add((int) row);
		}
		ViewModel.SelectedIndices = newSelected;
		// Asks command bindings, such as the import button, to check again whether they can run
		// now that the selection has changed.
		DYMOCommandManager.Instance.InvalidateRequerySuggested();

		lastSelected.AddRange(newSelected);
		foreach(var row in lastSelected)
			_tableView.ReloadData(new NSIndexSet((nuint) row), new NSIndexSet(0));

		_tableView.SetNeedsDisplay();
		// This is called after SelectedIndices is assigned because UpdateSelectAllCheckBox reads
		// it.
		UpdateSelectAllCheckBox();
	}

	#endregion

	#region Helper Methods

	private NSView GetRadioView(NSTableView tableView, NSTableColumn tableColumn, nint row)
	{
		// The cell made for this identifier must be a RadioButtonTableCellView. When
		// SelectedIndices is null, every radio is shown as off.
		var cellView =  (RadioButtonTableCellView) tableView.MakeView(tableColumn.Identifier, this);
		if (ViewModel.SelectedIndices == null)
			cellView.State = NSCellStateValue.Off;
		else
			cellView.State = ViewModel.SelectedIndices.Contains((int) row) ? NSCellStateValue.On : NSCellStateValue.Off;

		// The row is stored so Radio_Activated can tell which row was clicked.
		cellView.Row = (int) row;
		// Removing the handler before adding it keeps a single subscription when the table reuses
		// a cell view.
		cellView.Activated -= Radio_Activated;
		cellView.Activated += Radio_Activated;
		return cellView;
	}

	private void Radio_Activated(object sender, EventArgs e)
	{
		var radioButtonView = sender as RadioButtonTableCellView;
		// The current selection is captured before it changes, so the rows that were selected
		// earlier are reloaded afterwards.
		NSIndexSet selectedRows = _tableView.SelectedRows;
		// In multiple mode the clicked row is toggled in a copy of SelectedIndices, and that set
		// replaces the selection. For example, with {0,2} selected, clicking row 2 gives {0} and
		// clicking row 5 gives {0,2,5}. In single mode only the clicked row is selected.
		if (ViewModel.AllowMultipleSelection)
		{
			NSMutableIndexSet indexSet = new NSMutableIndexSet();
			var selected = new System.Collections.Generic.List<int>(ViewModel?.SelectedIndices ??
			                                                        System.Linq.Enumerable.Empty<int>());
			if (!selected.Contains(radioButtonView.Row))
			{
				selected.Add(radioButtonView.Row);
			}
			else
			{
				selected.Remove(radioButtonView.Row);
			}
			selected.ForEach(i => indexSet.Add((nuint)i));
			_tableView.SelectRows(indexSet, false);
		}
		else
		{
			_tableView.SelectRow(radioButtonView.Row, false);
		}
		_tableView.ReloadData(selectedRows, new NSIndexSet(0));
	}

	private NSView GetTextView(NSTableView tableView, NSTableColumn tableColumn, nint row)
	{
		var cellView = (NSTableCellView)tableView.MakeView(tableColumn.Identifier, this);
		// The text field is created and styled only when the cell view has none. A reused view
		// keeps its existing field.
		if (cellView.TextField == null)
		{
			cellView.TextField = new NSTextField();
			cellView.TextField.Identifier = tableColumn.Identifier;
			cellView.TextField.BackgroundColor = NSColor.Clear;
			cellView.TextField.Bordered = false;
			cellView.TextField.Selectable = false;
			cellView.TextField.Editable = false;
			cellView.TextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
		}

		// Values are looked up in the row by the localized column name. An identifier with no
		// matching case leaves the field's text as it was.
		switch (tableColumn.Identifier)
		{
			case CELL_NAME:
				cellView.TextField.StringValue = ViewModel.Contacts.Rows[(int)row][ContactSelectionLoc.Name];
				break;
			case CELL_EMAIL:
				cellView.TextField.StringValue = ViewModel.Contacts.Rows[(int)row][ContactSelectionLoc.Email];
				break;
			case CELL_PHONE:
				cellView.TextField.StringValue = ViewModel.Contacts.Rows[(int)row][ContactSelectionLoc.Phone];
				break;
			case CELL_ADDRESS:
				cellView.TextField.StringValue = ViewModel.Contacts.Rows[(int)row][ContactSelectionLoc.Address];
				break;
			case CELL_FULL_ADDRESS:
				cellView.TextField.StringValue =
					ViewModel.Contacts.Rows[(int)row][ContactSelectionLoc.FullAddress];
				break;
		}

		return cellView;
	}

	/// <summary>
	/// The selection change made here reaches the view model through SelectionDidChange.
	/// </summary>
	private void _selectAllCheckBox_IsCheckedChanged(object sender, EventArgs e)
	{
		if (_selectAllCheckBox.IsChecked)
			_tableView.SelectAll(this);
		else
			_tableView.DeselectAll(this);
	}

	private void UpdateSelectAllCheckBox()
	{
		// This compares counts only. For example, 5 selected indices with 5 rows marks the box as
		// checked, and 0 with 0 also counts as all selected.
		var allSelected = ViewModel.SelectedIndices.Count() == ViewModel.Contacts.Rows.Count;
		if (_selectAllCheckBox.IsChecked == allSelected)
			return;

		// The handler is detached while the box is set here, so this change cannot run SelectAll
		// or DeselectAll and alter the selection again.
		_selectAllCheckBox.IsCheckedChanged -= _selectAllCheckBox_IsCheckedChanged;
		_selectAllCheckBox.IsChecked = allSelected;
		_selectAllCheckBox.IsCheckedChanged += _selectAllCheckBox_IsCheckedChanged;
	}

	#endregion
}
