/*
 * Shows a view model's contacts in a collection view where the user can search, sort and select
 * them, then start fixing the addresses of the selected ones. Initialize builds one shared data
 * source, SetControlProperties styles the controls and subscribes to contact and search changes,
 * and InitializeBindings links labels, the select-all checkbox, the sort combo box and the fix
 * button to view model members. Selection state lives in
 * ViewModel.SelectionOperations.SelectedEntries; each toggle updates it, hands it to the data
 * source, notifies the view model and reloads the view. While the view model reports IsFixing,
 * IsInFixingAddress disables search, select-all and the data source, and click selections are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using AppKit;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    [Register("AppleContactsViewController")]
    public class AppleContactsViewController : BaseVMNoNewViewController<CloudContactsViewModel>
    {

        [Outlet]
        private NSCollectionView _contactsCollectionView { get; set; }

        [Outlet]
        private NSTextField _contactsCountLabel { get; set; }

        [Outlet]
        private NSTextField _contactsSelectedLabel { get; set; }

        [Outlet]
        private DYMOButton _fixAddressButton { get; set; }

        [Outlet]
        private NSTextField _fixedCountLabel { get; set; }

        [Outlet]
        private NSTextField _fixingAddressLabel { get; set; }

        [Outlet]
        private NSBox _fixingAdressBox { get; set; }

        [Outlet]
        private DYMOSpinner _fixingSpinner { get; set; }

        [Outlet]
        private DYMOTextField _searchTextField { get; set; }

        [Outlet]
        private DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        private ContactsOrderByComboBox _sortByComboBox { get; set; }

        [Outlet]
        private NSTextField _sortByLabel { get; set; }

        [Outlet]
        private NSTextField _unableToFixCountLabel { get; set; }

        /// <summary>
        /// The one data source for the collection view, created in Initialize and kept for the
        /// controller's lifetime; UpdateDataSource swaps its Items and SelectedEntries rather than
        /// replacing it.
        /// </summary>
        private AddressItemCollectionViewDataSource source;

        private bool _isInFixingAddress;

        #region Constructors

        public AppleContactsViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            // Every constructor calls Initialize, so the data source exists before any lifecycle
            // method, binding or event handler reads it.
            Initialize();
        }

        [Export("initWithCoder:")]
        public AppleContactsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public AppleContactsViewController() : base("AppleContactsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
            source = new AddressItemCollectionViewDataSource();
            // Subscribing here, before any items load, lets the first count change hide or show
            // select-all and lets checkbox clicks inside items update the selection.
            source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
            source.SelectedItemChanged += Source_SelectCheckboxItemChanged;
            source.EnableEditing = false;
            source.EnableGrouping = true;
        }

        /// <summary>
        /// Set by the one-way IsFixing binding on the main thread; the setter also enables or
        /// disables the list controls and reloads the collection.
        /// </summary>
        public bool IsInFixingAddress
        {
            get
            {
                return _isInFixingAddress;
            }
            set
            {
                _isInFixingAddress = value;
                UpdatePopupScreenEnable(value);
            }
        }
        #endregion

        protected override void SetControlProperties()
        {
            // The `as` cast gives null unless the nib supplies a flow layout, so the next lines
            // need one.
            var layout = _contactsCollectionView.CollectionViewLayout as NSCollectionViewFlowLayout;

            layout.SectionInset = new NSEdgeInsets();
            // Each item is a fixed 570 by 110 point cell, with 2 points between items.
            layout.ItemSize = new CoreGraphics.CGSize(570, 110);
            layout.MinimumInteritemSpacing = 2;

            _searchTextField.BackgroundColor = UIColors.UIMain;
            _searchTextField.TextColor = UIColors.TextColor;
            _searchTextField.PlaceholderString = ManageContactsLoc.Search;
            _searchTextField.FocusRingType = NSFocusRingType.None;
            _searchTextField.EnableUndoServiceNotification = false;

            _selectAllCheckBox.Text = ManageContactsLoc.SelectAll;
            _selectAllCheckBox.IsChecked = false;
            
            _sortByLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _sortByLabel.StringValue = ManageContactsLoc.SortBy;
            // The combo box lists ViewModel.OrderByList and shows each item's DisplayName.
            _sortByComboBox.SetDataSource("DisplayName", ViewModel.OrderByList);
            
            _contactsCountLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _contactsSelectedLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            
            _fixAddressButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _fixAddressButton.Text = ManageContactsLoc.FixAddresses;
            _fixAddressButton.Image = NSImage.ImageNamed("group-7");
            _fixAddressButton.ImagePosition = NSCellImagePosition.ImageLeft;
            
            // Hooked up here because these handlers need ViewModel, which is available by this
            // point.
            ViewModel.ContactsCollectionChanged += ViewModel_ContactsCollectionChanged;
            _searchTextField.OnValueChanged += _searchTextField_Changed;
        }

        protected override void InitializeBindings()
        {
            this.ClearBindings();
            // Click selections in the collection view go through this delegate to
            // ContactsCollectionDelegate_SelectionChanged.
            var collectionDelegate = new CollectionViewChangedDelegate();
            collectionDelegate.SelectionChanged += ContactsCollectionDelegate_SelectionChanged;
            _contactsCollectionView.Delegate = collectionDelegate;
            // Lets the collection view create item views from the AddressBookEntryViewItem nib
            // under the "addressBookEntryItem" identifier.
            _contactsCollectionView.RegisterNib(new NSNib("AddressBookEntryViewItem", NSBundle.MainBundle), "addressBookEntryItem");
            // Two-way: SelectAll sets the checkbox, and the checkbox's IsCheckedChanged event
            // writes IsChecked back to SelectAll.
            Bindings.Add(
                Binding<bool>.Create()
                 .FromSource(ViewModel, nameof(ViewModel.SelectAll))
                 .ToDestination(_selectAllCheckBox, "IsChecked")
                 .OnDestinationEvent(_selectAllCheckBox, "IsCheckedChanged")
                 .Bind()
            );
            // The converter formats the integer into the localized text; for example,
            // ContactsCount 12 is placed into the NumContacts format string.
            Bindings.Add(
                Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.ContactsCount))
                .ToDestination(_contactsCountLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumContacts))
                .OneWay()
                .Bind()
            );
            Bindings.Add(
                Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.SelectedCount))
                .ToDestination(_contactsSelectedLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumSelected))
                .OneWay()
                .Bind()
            );
            // Two-way: the combo box follows SelectedOrder, and its OnValueChanged event writes
            // the chosen order back to the view model.
            Bindings.Add(
                Binding<OrderByAddressModel>.Create()
                .FromSource(ViewModel, nameof(ViewModel.SelectedOrder))
                .ToDestination(_sortByComboBox, nameof(_sortByComboBox.SelectedItem))
                .OnDestinationEvent(_sortByComboBox, "OnValueChanged")
                .Bind()
            );
            // The inverse converter shows the fixing box when IsFixing is true and hides it when
            // false; it also receives the spinner. Updates are marshalled to the main thread, as
            // AppKit views must be changed there.
            Bindings.Add(
                Binding<bool>.Create()
                .FromSource(ViewModel, nameof(ViewModel.IsFixing))
                .ToDestination(_fixingAdressBox, nameof(_fixingAdressBox.Hidden))
                .WithConverter(new InverseBoolConverterWithSpinner(_fixingSpinner))
                .OneWay()
                .OnMainThread()
                .Bind()
            );
            // The fixing message uses SelectedCount, which is the number of contacts being fixed.
            Bindings.Add(
                Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.SelectedCount))
                .ToDestination(_fixingAddressLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.FixingAddresses))
                .OneWay()
                .Bind()
            );
            Bindings.Add(
                Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.FixedCount))
                .ToDestination(_fixedCountLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumFixed))
                .OneWay()
                .Bind()
            );
            Bindings.Add(
                Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.ErrorCount))
                .ToDestination(_unableToFixCountLabel, "StringValue")
                .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumError))
                .OneWay()
                .Bind()
            );
            // This binding is the only shown path that sets IsInFixingAddress, so the enable and
            // disable logic follows IsFixing.
            Bindings.Add(
                Binding<bool>.Create()
                .FromSource(ViewModel, nameof(ViewModel.IsFixing))
                .ToDestination(this, nameof(IsInFixingAddress))
                .OneWay()
                .OnMainThread()
                .Bind()
            );
            // Pressing the fix button runs the view model's FixAddressesCommand on the current
            // selection.
            Bindings.Add(
                CommandBinding.Create()
                .WhenButtonPressed(_fixAddressButton)
                .Execute(ViewModel.FixAddressesCommand)
                .Bind()
            );
        }


        #region Controls Events

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // Rebuilds the list each time the view appears so it shows the current filter and
            // selection.
            UpdateDataSource();
        }

        public override void ViewWillDisappear()
        {
            ViewModel.SearchText = string.Empty;
            base.ViewWillDisappear();
        }

        /// <summary>
        /// Does nothing while Contacts is null. Otherwise it copies the filtered and selected
        /// entries into new collections, so the data source holds its own lists. The select-all
        /// text carries the shown count; for example, 5 filtered entries put 5 into
        /// SelectAllWithCount.
        /// </summary>
        private void UpdateDataSource()
        {
            if (ViewModel.Contacts != null)
            {
                source.Items = new System.Collections.ObjectModel.ObservableCollection<AddressListEntry>(ViewModel.SelectionOperations.FilteredEntries);
                source.SelectedEntries = new List<AddressListEntry>(ViewModel.SelectionOperations.SelectedEntries.Select(s => s));
                _contactsCollectionView.DataSource = source;
                _contactsCollectionView.ReloadData();
                _selectAllCheckBox.Text = string.Format(ManageContactsLoc.SelectAllWithCount, source.Items.Count);
            }
        }

        /// <summary>
        /// Reassigning the data source and reloading makes every visible item pick up the new
        /// Enable value.
        /// </summary>
        private void UpdatePopupScreenEnable(bool value)
        {
            _searchTextField.Enabled = !value;
            _selectAllCheckBox.Enabled = !value;
            source.Enable = !value;
            _contactsCollectionView.DataSource = source;
            _contactsCollectionView.ReloadData();
        }

        private void ViewModel_ContactsCollectionChanged(object sender, EventArgs e)
        {
            UpdateDataSource();
            // Select-all is hidden when there are no contacts, and the fix button is enabled only
            // when at least one contact is selected.
            _selectAllCheckBox.Hidden = ViewModel.ContactsCount <= 0;
            _fixAddressButton.Enabled = ViewModel.SelectedCount > 0;
        }

        /// <summary>
        /// A click toggles selection: clicking an unselected cloud entry checks and adds it, and
        /// clicking a selected one unchecks and removes it. Entries that are not CloudListEntry are
        /// ignored.
        /// </summary>
        private void ContactsCollectionDelegate_SelectionChanged(object sender, EventArgs e)
        {
            if (IsInFixingAddress)
            {
                return;
            }
            var selectionList = _contactsCollectionView.SelectionIndexPaths;
            if (selectionList.Count > 0)
            {
                // Only the first selected index path is used, and only its Item index, which is
                // looked up directly in the flat source.Items list.
                var selectionIndexPath = selectionList.First() as NSIndexPath;
                if (source.Items.ElementAt((int)selectionIndexPath.Item) is CloudListEntry cdloudEntry)
                {
                    if (!ViewModel.SelectionOperations.SelectedEntries.Contains(cdloudEntry))
                    {
                        cdloudEntry.IsChecked = true;
                        ViewModel.SelectionOperations.SelectedEntries.Add(cdloudEntry);
                    }
                    else
                    {
                        cdloudEntry.IsChecked = false;
                        ViewModel.SelectionOperations.SelectedEntries.Remove(cdloudEntry);
                    }
                    // Unlike UpdateDataSource, this shares the view model's list instance with the
                    // data source instead of copying it.
                    source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
                    // SelectedContactsChanged lets the view model refresh counts such as
                    // SelectedCount before the view reloads.
                    ViewModel.SelectedContactsChanged();
                    _contactsCollectionView.ReloadData();
                }
            }
        }

        //Choose Checkbox
        private void Source_SelectCheckboxItemChanged(object sender, EventArgs e)
        {
            // The sender must be an AddressBookEntryViewItem, because the `as` cast result is
            // dereferenced directly. The toggle rules match those in the click handler.
            if ((sender as AddressBookEntryViewItem).AddressEntry is CloudListEntry cloudEntry)
            {
                if (!ViewModel.SelectionOperations.SelectedEntries.Contains(cloudEntry))
                {
                    cloudEntry.IsChecked = true;
                    ViewModel.SelectionOperations.SelectedEntries.Add(cloudEntry);
                }
                else
                {
                    cloudEntry.IsChecked = false;
                    ViewModel.SelectionOperations.SelectedEntries.Remove(cloudEntry);
                }
            }
            // These steps run even when the entry is not a cloud entry, so the view still resyncs
            // and reloads.
            source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
            //Update Selected Items Count
            ViewModel.SelectedContactsChanged();
            _contactsCollectionView.ReloadData();
        }

        private void Source_NumberOfItemsChanged(object sender, nint count)
        {
            // The count comes from the data source, so select-all is hidden whenever the filtered
            // list is empty.
            _selectAllCheckBox.Hidden = count == 0;
        }

        private void _searchTextField_Changed(object sender, EventArgs e)
        {
            // The view model filters by SearchText, and UpdateDataSource then rebuilds the list
            // from the resulting FilteredEntries.
            ViewModel.SearchText = _searchTextField.StringValue;
            UpdateDataSource();
        }
        #endregion

        /// <summary>
        /// Disposes each connected outlet and clears its reference; the null checks skip outlets
        /// that are unset or already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_contactsCollectionView != null)
            {
                _contactsCollectionView.Dispose();
                _contactsCollectionView = null;
            }

            if (_contactsCountLabel != null)
            {
                _contactsCountLabel.Dispose();
                _contactsCountLabel = null;
            }

            if (_contactsSelectedLabel != null)
            {
                _contactsSelectedLabel.Dispose();
                _contactsSelectedLabel = null;
            }

            if (_fixAddressButton != null)
            {
                _fixAddressButton.Dispose();
                _fixAddressButton = null;
            }

            if (_fixedCountLabel != null)
            {
                _fixedCountLabel.Dispose();
                _fixedCountLabel = null;
            }

            if (_fixingAddressLabel != null)
            {
                _fixingAddressLabel.Dispose();
                _fixingAddressLabel = null;
            }

            if (_fixingAdressBox != null)
            {
                _fixingAdressBox.Dispose();
                _fixingAdressBox = null;
            }

            if (_fixingSpinner != null)
            {
                _fixingSpinner.Dispose();
                _fixingSpinner = null;
            }

            if (_searchTextField != null)
            {
                _searchTextField.Dispose();
                _searchTextField = null;
            }

            if (_selectAllCheckBox != null)
            {
                _selectAllCheckBox.Dispose();
                _selectAllCheckBox = null;
            }

            if (_unableToFixCountLabel != null)
            {
                _unableToFixCountLabel.Dispose();
                _unableToFixCountLabel = null;
            }

            if (_sortByLabel != null)
            {
                _sortByLabel.Dispose();
                _sortByLabel = null;
            }

            if (_sortByComboBox != null)
            {
                _sortByComboBox.Dispose();
                _sortByComboBox = null;
            }
        }

    }
}
