/*
 * Runs the contacts screen. It styles the nib outlets, binds them to a DymoContactViewModel, and
 * feeds a collection view from the view model's filtered entries. EnableOldDesign picks between
 * two layouts for new entries: one multi-line address field, or separate labelled fields for name,
 * company, address lines, city, state, zip, country, email and phone. Entries are checked and
 * unchecked by toggling them in SelectionOperations.SelectedEntries, then giving that set back to
 * the data source and calling SelectedEntriesChanged. UpdateDataSource rebuilds the item list when
 * the view appears, when the search text changes and when the view model raises
 * CollectionsHaveChanged.
 */
using AppKit;
using Foundation;
using System.Linq;
using DYMO.DCDesktop.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using System;
using DYMO.DCDesktop.Mac.Views;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using System.Collections.Specialized;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.AddressBook;
using DYMO.AddressBook.Models;
using DYMO.AddressBook.Resources;
using DYMO.DCDesktop.Resources.Localization;
using AddressBookLoc = DYMO.AddressBook.Resources.AddressBookLoc;
using DYMO.DCDesktop.Models;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
	[Register ("DYMOContactsViewController")]
	public partial class DYMOContactsViewController : BaseVMNoNewViewController<DymoContactViewModel>
	{
		/// <summary>
		/// The one data source this controller uses, created in Initialize. UpdateDataSource
		/// replaces its Items with a new collection each time, but the object itself stays the
		/// same.
		/// </summary>
		AddressItemCollectionViewDataSource source;
		/// <summary>
		/// Backing field for IsInFixingAddress, which is set through the binding from
		/// ViewModel.IsFixing.
		/// </summary>
		private bool _isInFixingAddress = false;
		/// <summary>
		/// Backing field for IsInImportingIntoContactList, which is set through the binding from
		/// ViewModel.IsImportingIntoContactList.
		/// </summary>
		private bool _isInImportingIntoContactList = false;

		public DYMOContactsViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			// Every constructor calls Initialize, so the data source exists however the controller
			// is created.
			Initialize();
		}

		[Export ("initWithCoder:")]
		public DYMOContactsViewController (Foundation.NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Loads the "DYMOContactsView" nib from the main bundle.
		/// </summary>
		public DYMOContactsViewController () : base ("DYMOContactsView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		/// <summary>
		/// Creates the data source and subscribes to its selection toggles. Editing and grouping
		/// are turned on before any items are assigned.
		/// </summary>
		private void Initialize ()
		{
			source = new AddressItemCollectionViewDataSource ();
			source.SelectedItemChanged += Source_SelectedItemChanged;
			source.EnableEditing = true;
			source.EnableGrouping = true;
		}

		/// <summary>
		/// Setting this property turns the search field, the select-all box and the data source on
		/// or off. It also blocks AddressCollectionDelegate_SelectionChanged, so no selection can
		/// change while it is true.
		/// </summary>
		public bool IsInFixingAddress
		{
			get { return _isInFixingAddress; }
			set
			{
				_isInFixingAddress = value;
				UpdatePopupScreenEnable(value);
			}
		}

		/// <summary>
		/// Setting this property calls UpdateImportingSpinnerVisible, which writes
		/// ViewModel.IsFixing. Through the IsFixing binding, that write also sets
		/// IsInFixingAddress, so an import locks the list the same way a fix does.
		/// </summary>
		public bool IsInImportingIntoContactList
		{
			get { return _isInImportingIntoContactList; }
			set
			{
				_isInImportingIntoContactList = value;
				UpdateImportingSpinnerVisible(value);
			}
		}

		protected override void SetControlProperties ()
		{
			// The collection view gets a new DYMOContactsDelegate, while the data source is
			// assigned separately in UpdateDataSource.
			_addressesCollectionView.Delegate = new DYMOContactsDelegate ();

			// The old design keeps only the single address preview field, so every per-field label
			// and text field is hidden.
			if (ViewModel.EnableOldDesign)
			{
				_firstNameLabel.Hidden = true;
				_firstNameTextField.Hidden = true;
				_lastNameLabel.Hidden = true;
				_lastNameTextField.Hidden = true;
				_companyLabel.Hidden = true;
				_companyTextField.Hidden = true;
				_address1Label.Hidden = true;
				_address1TextField.Hidden = true;
				_address2Label.Hidden = true;
				_address2TextField.Hidden = true;
				_address3Label.Hidden = true;
				_address3TextField.Hidden = true;
				_cityLabel.Hidden = true;
				_cityTextField.Hidden = true;
				_stateLabel.Hidden = true;
				_stateTextField.Hidden = true;
				_zipLabel.Hidden = true;
				_zipTextField.Hidden = true;
				_countryLabel.Hidden = true;
				_countryTextField.Hidden = true;
				_emailLabel.Hidden = true;
				_emailTextField.Hidden = true;
				_phoneLabel.Hidden = true;
				_phoneTextField.Hidden = true;
				
				_enterAddressLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_enterAddressLabel.StringValue = ManageContactsLoc.NewContact;
				_addressPreviewTextField.Enabled = true;
				ConfigureTextField(_addressPreviewTextField);
				// The preview field becomes editable and gets a MultiLineNSTextFieldDelegate
				// constructed with 5.
				_addressPreviewTextField.Delegate = new MultiLineNSTextFieldDelegate(5);
				// Sets the new-entry box to 140 points tall to fit the single-field layout.
				_newEntryBoxHeightConstraint.Constant = 140;
			} 
			else 
			{
				_firstNameLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_firstNameLabel.StringValue = AddressBookLoc.FirstName;
				_lastNameLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_lastNameLabel.StringValue = AddressBookLoc.LastName;
				_companyLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_companyLabel.StringValue = AddressBookLoc.Company;
				_address1Label.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address1Label.StringValue = AddressBookLoc.Address1;
				_address2Label.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address2Label.StringValue = AddressBookLoc.Address2;
				_address3Label.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_address3Label.StringValue = AddressBookLoc.Address3;
				_cityLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_cityLabel.StringValue = AddressBookLoc.City;
				_stateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_stateLabel.StringValue = AddressBookLoc.State;
				_zipLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_zipLabel.StringValue = AddressBookLoc.Zip;
				_countryLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_countryLabel.StringValue = AddressBookLoc.Country;
				_emailLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_emailLabel.StringValue = AddressBookLoc.Email;
				_phoneLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_phoneLabel.StringValue = AddressBookLoc.Phone;
				ConfigureTextField(_firstNameTextField);
				ConfigureTextField(_lastNameTextField);
				ConfigureTextField(_companyTextField);
				ConfigureTextField(_address1TextField);
				ConfigureTextField(_address2TextField);
				ConfigureTextField(_address3TextField);
				ConfigureTextField(_cityTextField);
				ConfigureTextField(_stateTextField);
				ConfigureTextField(_zipTextField);
				ConfigureTextField(_countryTextField);
				ConfigureTextField(_emailTextField);
				ConfigureTextField(_phoneTextField);
				ConfigureTextField(_addressPreviewTextField);
				// This line runs after ConfigureTextField, so it replaces the UIMain background
				// that ConfigureTextField gave the preview field. In this layout the preview is
				// only bound one way, from RawData.
				_addressPreviewTextField.BackgroundColor = UIColors.BorderBrush;
			}

			// Fills the list combo box with ViewModel.Lists.
			SetAddressListDataSource();

			_searchTextField.BackgroundColor = UIColors.UIMain;
			_searchTextField.TextColor = UIColors.TextColor;
			_searchTextField.PlaceholderString = ManageContactsLoc.Search;
			_searchTextField.FocusRingType = NSFocusRingType.None;
			_searchTextField.EnableUndoServiceNotification = false;

			_editTextField.BackgroundColor = UIColors.UIMain;
			_editTextField.TextColor = UIColors.TextColor;
			_editTextField.Bordered = true;
			_editTextField.FocusRingType = NSFocusRingType.None;
			_editTextField.EnableUndoServiceNotification = false;
			_editTextField.WantsLayer = true;
			// This tooltip belongs to the icon that the HasListNamingError binding shows.
			_imgListNameEditError.ToolTip = ManageContactsLoc.DuplicatedListNameError;
			_selectAllCheckBox.Text = ManageContactsLoc.SelectAll;

			// The sort controls exist only in the new design. InitializeBindings checks the same
			// flag before it binds _orderByComboBox.
			if (ViewModel.EnableOldDesign)
			{
				_sortByLabel.Hidden = true;
				_orderByComboBox.Hidden = true;
			}
			else 
			{
				_sortByLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
				_sortByLabel.StringValue = ManageContactsLoc.SortBy;
				SetOrderByDataSource();
			}

			_contactsCounterLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
			_contactsSelectedLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);

			// Buttons
			_addToListButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
			_addToListButton.Text = ManageContactsLoc.AddToList;
			_cancelNewEntryButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelNewEntryButton.Text = ManageContactsLoc.Cancel;
			_newEntryButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_newEntryButton.Text = ManageContactsLoc.New;
			_deleteEntryButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_deleteEntryButton.Text = ManageContactsLoc.Delete;
			_fixAddressesButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Transparent;
			_fixAddressesButton.Text = ManageContactsLoc.FixAddresses;
			_fixAddressesButton.Image = NSImage.ImageNamed("group-7");
			_fixAddressesButton.ImagePosition = NSCellImagePosition.ImageLeft;

			_fixingAddressLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body, UIColors.Transparent);
			_counterFixedLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
			_counterUnableFixLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

			_deleteTitleLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
			_deleteSubtitleLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
			_deleteTitleLabel.StringValue = ManageContactsLoc.DeleteSelectedContacts;
			_deleteSubtitleLabel.StringValue = ManageContactsLoc.DeleteSelectedContactsMessage;

			_cancelDeleteButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelDeleteButton.Text = ManageContactsLoc.Cancel;
			_confirmDeleteButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
			_confirmDeleteButton.Text = ManageContactsLoc.Delete;

			// Delete list banner
			_deleteListLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
			_messageDeleteListLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
			_cancelDeleteListButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelDeleteListButton.Text = ManageContactsLoc.Cancel;
			_deleteListButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Primary;
			_deleteListButton.Text = ManageContactsLoc.Delete;
			

			// CollectionsHaveChanged rebuilds the list and turns the delete and fix buttons on or
			// off. Search edits go straight to the view model, and finishing an edit in the name
			// field commits the rename.
			ViewModel.CollectionsHaveChanged += ViewModel_CollectionsHasChanged;
			_searchTextField.OnValueChanged += _searchTextField_Changed;
			_editTextField.EditingEnded += _editTextField_EditingEnded;

			// Adding, removing and renaming a list all reload the combo box items, so the combo
			// box always shows the current names.
			ViewModel.ListAdded += ViewModel_ListModified;
			ViewModel.ListRemoved += ViewModel_ListModified;
			ViewModel.ListNameChanged += ViewModel_ListModified;

			// Registers the entry item nib under the "addressBookEntryItem" identifier for the
			// collection view.
			_addressesCollectionView.RegisterNib(new NSNib("AddressBookEntryViewItem", NSBundle.MainBundle), "addressBookEntryItem");

			// Reloads the list combo items once the event handlers and the nib are set up.
			SetAddressListDataSource();
		}

		protected override void InitializeBindings ()
		{
			// Clears any existing bindings first, so running this method again does not add a
			// second copy of each binding.
			ClearBindings ();

			if (ViewModel.EnableOldDesign)
			{
				// In the old design, the whole address string is bound two ways to the preview
				// field. NullStringConverter converts between null and the field's string value.
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntryAddress)
					.ToDestination(_addressPreviewTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
			}
			else
			{
				// In the new design, each field is bound two ways to its own property of
				// ViewModel.NewEntry.
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.FirstNameData)
					.ToDestination(_firstNameTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.LastNameData)
					.ToDestination(_lastNameTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.CompanyData)
					.ToDestination(_companyTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.Address1Data)
					.ToDestination(_address1TextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.Address2Data)
					.ToDestination(_address2TextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.Address3Data)
					.ToDestination(_address3TextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.CityData)
					.ToDestination(_cityTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.StateData)
					.ToDestination(_stateTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.ZipData)
					.ToDestination(_zipTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.CountryData)
					.ToDestination(_countryTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.EmailData)
					.ToDestination(_emailTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.PhoneData)
					.ToDestination(_phoneTextField, x => x.StringValue).TwoWay()
					.WithConverter(new NullStringConverter())
					.Bind());
				// The preview is bound one way from RawData, so it follows the field values, but
				// typing in it does not write back to the view model.
				Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.NewEntry.RawData)
					.ToDestination(_addressPreviewTextField, x => x.StringValue).OneWay()
					.WithConverter(new NullStringConverter())
					.Bind());
					
			}

			// Hiding/Showing buttons view box
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsDeletingEntry)
				.ToDestination(_mainButtonsBox, x => x.Hidden).OneWay()
				.Bind());

			// List combo box
			Bindings.Add(Binding<AddressList>.Create().FromSource(ViewModel, x => x.SelectedAddressList)
				.ToDestination(_listComboBox, x => x.SelectedItem)
				.OnDestinationEvent(_listComboBox, nameof(_listComboBox.OnValueChanged))
				.Bind());
			
			// Only the new design binds the order-by combo box, because SetControlProperties hides
			// it otherwise.
			if (!ViewModel.EnableOldDesign)
			{
				//// Order by combo box
				Bindings.Add(Binding<OrderByAddressModel>.Create().FromSource(ViewModel, x => x.SelectedOrder)
					.ToDestination(_orderByComboBox, x => x.SelectedItem)
					.OnDestinationEvent(_orderByComboBox, nameof(_orderByComboBox.OnValueChanged))
					.Bind());
			}
			
			// Two-way through the edit field's OnValueChanged event. NullToEmptyStringConverter
			// converts a null list name so the field shows it as empty.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.EditableListName)
				.ToDestination(_editTextField, x => x.StringValue)
				.WithConverter(new NullToEmptyStringConverter())
				.OnDestinationEvent(_editTextField, nameof(_editTextField.OnValueChanged))
				.Bind());
			// Hiding/Showing text field as combo box
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsEditingListName)
				.ToDestination(_editTextField, x => x.Hidden)
               .WithConverter(new InverseBoolConverter())
				.WithDestinationChangeTrigger(x => {
					// The trigger gets the field's Hidden value after inversion, so it does
					// nothing while the field is hidden. Once the field is shown, it is made first
					// responder first, because CurrentEditor is only read after that call. The
					// caret is then placed at the end of the text: a name such as "Home" gives the
					// range (4, 0), which puts the caret after the last letter and selects
					// nothing.
					if (x) { return; }
					View.Window.MakeFirstResponder(_editTextField);
					var editor = _editTextField.CurrentEditor;
					editor.SelectedRange = new NSRange(_editTextField.StringValue.Length, 0);
				})
				.OneWay()
				.Bind());

				// The combo box is hidden while the name is being edited, and the edit field is
				// shown in its place, so only one of the two is visible at a time.
				Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsEditingListName)
				.ToDestination(_listComboBox, x => x.Hidden).OneWay()
                .Bind());

			// Hiding/Showing error exclamation icon if list name typed is duplicated
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.HasListNamingError)
				.ToDestination(_imgListNameEditError, x => x.Hidden)
				.WithConverter(new InverseBoolConverter())
				.OneWay()
				.Bind());

			// Select all check
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.SelectAll)
				.ToDestination(_selectAllCheckBox, x => x.IsChecked)
				.OnDestinationEvent(_selectAllCheckBox, nameof(_selectAllCheckBox.IsCheckedChanged))
				.Bind());

			// Contacts counter
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.EntriesCount)
				.ToDestination(_contactsCounterLabel, x => x.StringValue)
				.WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumContacts))
				.OneWay()
				.Bind());

			// Shows the selected count through the NumSelected format string.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.SelectedCount)
				.ToDestination(_contactsSelectedLabel, x => x.StringValue)
				.WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumSelected))
				.OneWay()
				.Bind());

			// The new-entry box is visible only while IsAddingEntry is true.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsAddingEntry)
				.ToDestination(_newEntryBox, x => x.Hidden)
				.WithConverter(new InverseBoolConverter())
				.OneWay()
				.Bind());

			// The delete confirmation box is visible only while IsDeletingEntry is true. The same
			// flag hides _mainButtonsBox through the binding above.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsDeletingEntry)
				.ToDestination(_deleteEntriesBox, x => x.Hidden)
				.WithConverter(new InverseBoolConverter())
				.OneWay()
				.Bind());

			// Fixing address test
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsFixing)
				.ToDestination(_fixingAddressBox, x => x.Hidden)
				.WithConverter(new InverseBoolConverterWithSpinner(_dymoSpinner))
				.OneWay()
				.OnMainThread()
				.Bind());

			// The fixing banner also uses SelectedCount, so it shows how many selected entries are
			// being fixed.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.SelectedCount)
				.ToDestination(_fixingAddressLabel, x => x.StringValue)
				.WithConverter(new IntToStringFormatConverter(ManageContactsLoc.FixingAddresses))
				.OneWay()
				.Bind());

			// Shows how many addresses were fixed, using the NumFixed format string.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.FixedCount)
				.ToDestination(_counterFixedLabel, x => x.StringValue)
				.WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumFixed))
				.OneWay()
				.Bind());

			// Shows how many addresses could not be fixed, using the NumError format string.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.ErrorCount)
				.ToDestination(_counterUnableFixLabel, x => x.StringValue)
				.WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumError))
				.OneWay()
				.Bind());
			
			// Delete list banner
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.SelectedAddressList)
				.ToDestination(_deleteListLabel, x => x.StringValue)
				.WithConverter(new AddressListToStringFormatConverter(ManageContactsLoc.DeleteList))
				.OneWay()
				.Bind());

			// AddressListToStringFormatConverter builds the title and the message of the
			// delete-list banner from the selected list, using two different format strings.
			Bindings.Add(Binding<string>.Create().FromSource(ViewModel, x => x.SelectedAddressList)
				.ToDestination(_messageDeleteListLabel, x => x.StringValue)
				.WithConverter(new AddressListToStringFormatConverter(ManageContactsLoc.DeleteListMessage))
				.OneWay()
				.Bind());

			// The delete-list banner is visible only while IsDeletingList is true.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsDeletingList)
				.ToDestination(_deleteListBox, x => x.Hidden)
				.WithConverter(new InverseBoolConverter())
				.OneWay()
				.Bind());

			// Delivered on the main thread, because the IsInFixingAddress setter changes views and
			// reloads the collection view.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsFixing)
				.ToDestination(this, x => x.IsInFixingAddress).OneWay().OnMainThread()
				.Bind());

			// Passes the import state to IsInImportingIntoContactList, whose setter changes the
			// spinner and the enabled state of the controls.
			Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, x => x.IsImportingIntoContactList)
				.ToDestination(this, x => x.IsInImportingIntoContactList).OneWay()
				.Bind());

			// Buttons
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_createButton).Execute(ViewModel.EditListCommand).Bind());
			// Each button runs one view model command. CancelCommand is shared by the new-entry
			// cancel button, the delete-entries cancel button and the delete-list cancel button.
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_deleteButton).Execute(ViewModel.DeleteListCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_addToListButton).Execute(ViewModel.SubmitNewEntryCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelNewEntryButton).Execute(ViewModel.CancelCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_newEntryButton).Execute(ViewModel.NewEntryCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_deleteEntryButton).Execute(ViewModel.DeleteEntryCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelDeleteButton).Execute(ViewModel.CancelCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_confirmDeleteButton).Execute(ViewModel.ConfirmDeleteEntryCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_fixAddressesButton).Execute(ViewModel.FixAddressesCommand).Bind());

			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelDeleteListButton).Execute(ViewModel.CancelCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_deleteListButton).Execute(ViewModel.ConfirmDeleteListCommand).Bind());
		}

		public override void ViewDidAppear ()
		{
			base.ViewDidAppear ();

			// Leaves any unfinished list-name edit each time the view appears.
			ViewModel.IsEditingListName = false;
			// When no list is selected and Lists holds exactly STATIC_OPTIONS_COUNT items,
			// AddListCommand is run before the entries are loaded.
			if (ViewModel.SelectedAddressList == null && ViewModel.Lists.Count == ViewModel.STATIC_OPTIONS_COUNT)
			{
				ViewModel.AddListCommand.Execute(null);
			}
			// Rebuilds the collection view from the current filtered entries.
			UpdateDataSource();	
		}

		public override void ViewWillDisappear ()
		{
			// Clears the search text before the view goes away.
			ViewModel.SearchText = String.Empty;
			base.ViewWillDisappear ();
		}

		/// <summary>
		/// Does nothing while ViewModel.Entries is null. Otherwise it copies FilteredEntries into a
		/// new ObservableCollection and gives the source the view model's SelectedEntries set
		/// itself, not a copy of it.
		/// </summary>
		void UpdateDataSource ()
		{
			if (ViewModel.Entries != null)
			{
				source.Items = new ObservableCollection<AddressListEntry>(ViewModel.SelectionOperations.FilteredEntries);
				source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
				_addressesCollectionView.DataSource = source;
				_addressesCollectionView.ReloadData ();
				// The select-all label shows the number of filtered items; for example, 12
				// matching entries puts 12 into the SelectAllWithCount format.
				_selectAllCheckBox.Text = string.Format(ManageContactsLoc.SelectAllWithCount, source.Items.Count);
				//calling it twice since it does not update the first time
				_addressesCollectionView.ReloadData ();
			}
		}

		/// <summary>
		/// When value is true, the search field, the select-all box and the items are turned off;
		/// when false, they are turned back on. The DataSource is assigned again and reloaded so
		/// the items redraw with the new Enable state.
		/// </summary>
		void UpdatePopupScreenEnable(bool value)
		{
			_searchTextField.Enabled = !value;
			_selectAllCheckBox.Enabled = !value;
			source.Enable = !value;
			_addressesCollectionView.DataSource = source;
			_addressesCollectionView.ReloadData();
		}

		/// <summary>
		/// Sets ViewModel.IsFixing, so the IsFixing bindings show the fixing box with its spinner.
		/// The fixing labels are hidden while value is true, so the spinner appears without
		/// counters. The list controls are turned off until the import ends.
		/// </summary>
		void UpdateImportingSpinnerVisible(bool value)
		{
			ViewModel.IsFixing = value;
			_fixingAddressLabel.Hidden = value;
			_counterFixedLabel.Hidden = value;
			_counterUnableFixLabel.Hidden = value;
			_listComboBox.Enabled = !value;
			_createButton.Enabled = !value;
			_deleteButton.Enabled = !value;
			_searchTextField.Enabled = !value;
			_selectAllCheckBox.Enabled = !value;
		}

		void ViewModel_CollectionsHasChanged (object sender, EventArgs e)
		{
			UpdateDataSource();
			// The delete and fix buttons work on the selection, so a SelectedCount of 0 turns both
			// of them off.
			_deleteEntryButton.Enabled = ViewModel.SelectedCount > 0;
			_fixAddressesButton.Enabled = ViewModel.SelectedCount > 0;
		}

		/// <summary>
		/// Rebuilds the collection view when the selected-entry collection changes.
		/// </summary>
		void ViewModel_EntriesSelectedChanged (object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateDataSource();
		}

		/// <summary>
		/// Toggles the entry of the item that raised the event; sender is expected to be an
		/// AddressBookEntryViewItem. An entry that is not in SelectedEntries is checked and added;
		/// an entry that is already there is unchecked and removed.
		/// </summary>
		void Source_SelectedItemChanged (object sender, EventArgs e)
		{
			AddressBookEntryViewItem viewItem = sender as AddressBookEntryViewItem;
			if (!ViewModel.SelectionOperations.SelectedEntries.Contains (viewItem.AddressEntry))
			{
				viewItem.AddressEntry.IsChecked = true;
				ViewModel.SelectionOperations.SelectedEntries.Add (viewItem.AddressEntry);
			} 
			else 
			{
				viewItem.AddressEntry.IsChecked = false;
				ViewModel.SelectionOperations.SelectedEntries.Remove (viewItem.AddressEntry);
			}
			// Gives the updated selection back to the source, then tells the view model so that
			// its counts and its bindings update.
			source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
			ViewModel.SelectedEntriesChanged ();
		}

		/// <summary>
		/// Handles a selection change in the collection view. It ignores the change while addresses
		/// are being fixed or imported.
		/// </summary>
		void AddressCollectionDelegate_SelectionChanged(object sender, EventArgs e)
		{
			//block used when fixing address batch
			if(IsInFixingAddress)
			{
				return;
			}

			var selectedItems = _addressesCollectionView.SelectionIndexPaths;
			if(selectedItems.Count > 0)
			{
				// Only the first selected index path is used, and it is mapped to source.Items by
				// its item number. Clicking an entry adds it to the checked set or removes it, in
				// the same way as Source_SelectedItemChanged.
				var firstIndexPath = selectedItems.First() as NSIndexPath;
				var selected = source.Items.ElementAt((int)firstIndexPath.Item);
				if(selected != null)
				{
					if(!ViewModel.SelectionOperations.SelectedEntries.Contains(selected))
					{ 
						selected.IsChecked = true;
						ViewModel.SelectionOperations.SelectedEntries.Add(selected);
					} 
					else 
					{
						selected.IsChecked = false;
						ViewModel.SelectionOperations.SelectedEntries.Remove(selected);
					}
					source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
					ViewModel.SelectedEntriesChanged ();
					// Reloads the collection view so the changed check mark is drawn.
					_addressesCollectionView.ReloadData ();
				}
			}
		}

		void _searchTextField_Changed (object sender, EventArgs e)
		{
			// SearchText is set before UpdateDataSource so that the rebuild reads the new search
			// text.
			ViewModel.SearchText = _searchTextField.StringValue;
			UpdateDataSource ();
		}

		void _editTextField_EditingEnded (object sender, EventArgs e)
		{
			// Copies the typed name into the view model and confirms the rename.
			ViewModel.EditableListName = _editTextField.StringValue;
			ViewModel.ConfirmEditListCommand.Execute(null);
			// Reloads the combo items so they show the new name, then selects the current list
			// again so the combo box shows it after the reload.
			SetAddressListDataSource();
			_listComboBox.SelectedItem = ViewModel.SelectedAddressList;
		}

		void ViewModel_ListModified (object sender, AddressList e)
		{
			SetAddressListDataSource ();
		}

		void SetAddressListDataSource ()
		{
			// Each list is shown in the combo box by its "Name" property.
			_listComboBox.SetDataSource("Name", ViewModel.Lists);
		}

		void SetOrderByDataSource ()
		{
			// Each order option is shown in the combo box by its "DisplayName" property.
			_orderByComboBox.SetDataSource("DisplayName", ViewModel.OrderByAddresses);
		}

		/// <summary>
		/// Gives an input field the screen's common look: SmallBody style, no focus ring, a square
		/// bezel, the UIMain background and the text colour. Undo notifications are turned off as
		/// well.
		/// </summary>
		void ConfigureTextField (DYMOTextField field)
		{
			field.SetStyle (NSTextFieldExtension.EStyles.SmallBody);
			field.EnableUndoServiceNotification = false;
			field.FocusRingType = NSFocusRingType.None;
			field.BezelStyle = NSTextFieldBezelStyle.Square;
			field.BackgroundColor = UIColors.UIMain;
			field.TextColor = UIColors.TextColor;
		}
	}
}
