/*
 * A macOS view controller shows the cloud contacts of a CloudContactsViewModel in a collection
 * view, with search, sort, select-all and an address-fixing action. Initialize builds one
 * AddressItemCollectionViewDataSource for every constructor path. UpdateDataSource refills it from
 * the view model's filtered and selected entries when the view is about to appear, when the
 * contacts collection changes and when the search text changes. A row click, arriving either from
 * the collection view delegate or from the data source's item event, toggles that entry in
 * SelectionOperations.SelectedEntries and then calls SelectedContactsChanged. While the view model
 * reports IsFixing, a binding sets IsInFixingAddress, which disables search, select-all and the
 * data source and turns row selection into a no-op.
 */
using System.Collections.Generic;
using AppKit;
using System.Linq;
using DYMO.AddressBook;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using System;
using System.Collections.ObjectModel;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    /// <summary>
    /// Flow-layout delegate that sizes each item from the entry at the same index in the collection
    /// view's data source; the data source must be an AddressItemCollectionViewDataSource, since
    /// the "as" cast gives null otherwise and the indexer then throws.
    /// </summary>
    public class DYMOContactsDelegate: NSCollectionViewDelegateFlowLayout
    {
        /// <summary>
        /// While this stays true the condition below is always false, so every item is 110 high
        /// whatever its IsEditing state; the 420 height is reached only when this is false.
        /// </summary>
        private readonly bool EnableOldDesign = true;

        public override CoreGraphics.CGSize SizeForItem(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, Foundation.NSIndexPath indexPath)
        {
            AddressListEntry model = ((collectionView.DataSource as AddressItemCollectionViewDataSource).Items[indexPath.Item.ToInt32()]);
            // Example: an entry with IsEditing true gets 570 by 110 with the field as it is, and
            // would get 570 by 420 with the field false.
            return new CoreGraphics.CGSize(570, (model.IsEditing && !EnableOldDesign) ? 420 : 110);
        }
    }

    [Register("GoogleContactsViewController")]
    public class GoogleContactsViewController : BaseVMNoNewViewController<CloudContactsViewModel>
    {
        /// <summary>
        /// The one data source instance for this controller; UpdateDataSource replaces its Items
        /// and SelectedEntries but never the object itself, so the event handlers attached in
        /// Initialize stay attached.
        /// </summary>
        private AddressItemCollectionViewDataSource source;

        /// <summary>
        /// Each constructor, whether from a native handle, from an archive or from the
        /// GoogleContactsView nib in the main bundle, calls Initialize so that source exists before
        /// any view callback uses it.
        /// </summary>
        public GoogleContactsViewController (NativeHandle handle) : base (handle) 
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public GoogleContactsViewController(NSCoder coder): base(coder)
        {
            Initialize();
        }

        public GoogleContactsViewController() : base("GoogleContactsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Hooks the data source's count and item-selection events to this controller and sets it
        /// to grouped, non-editable display.
        /// </summary>
        private void Initialize()
        {
            source = new AddressItemCollectionViewDataSource();
            source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
            source.SelectedItemChanged += Source_SelectedItemChanged; ;
            source.EnableEditing = false;
            source.EnableGrouping = true;
        }

        /// <summary>
        /// Starts false, so the search field, select-all box and rows begin enabled.
        /// </summary>
        private bool _isInFixingAddress = false;

        public bool IsInFixingAddress
        {
            get
            {
                return _isInFixingAddress;
            }
            set
            {
                _isInFixingAddress = value;
                // Runs on every set, even when the value is unchanged, so each assignment also
                // reloads the collection view.
                UpdatePopupScreenEnable(value);
            }
        }

        protected override void SetControlProperties()
        {
            // Explicit cast: the collection view's layout must be an NSCollectionViewFlowLayout or
            // this throws; the 570 by 110 item size matches the default height from
            // DYMOContactsDelegate.
            var flowLayout = (NSCollectionViewFlowLayout)this._contactsCollectionview.CollectionViewLayout;
            flowLayout.SectionInset = new NSEdgeInsets();
            flowLayout.ItemSize = new CoreGraphics.CGSize(570, 110);
            flowLayout.MinimumInteritemSpacing = 2;

            //Search field
            _searchTextField.BackgroundColor = DYMO.Application.Mac.Styles.UIColors.UIMain;
            _searchTextField.TextColor = DYMO.Application.Mac.Styles.UIColors.TextColor;
            _searchTextField.PlaceholderString = ManageContactsLoc.Search;
            _searchTextField.FocusRingType = NSFocusRingType.None;
            _searchTextField.EnableUndoServiceNotification = false;

            _selectAllCheckBox.Text = ManageContactsLoc.SelectAll;
            _selectAllCheckBox.IsChecked = false;

            _sortByLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _sortByLabel.StringValue = ManageContactsLoc.SortBy;

            // The sort combo box lists ViewModel.OrderByList and shows each entry's DisplayName.
            _sortByComboBox.SetDataSource(nameof(OrderByAddressModel.DisplayName), ViewModel.OrderByList);

            _numContactsLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _numSelectedLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Body);

            _fixAddressButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _fixAddressButton.Text = ManageContactsLoc.FixAddresses;

            _fixAddressButton.Image = NSImage.ImageNamed("group-7");
            _fixAddressButton.ImagePosition = NSCellImagePosition.ImageLeft;
            
            // A new handler is added each time this method runs. On each change it rebuilds the
            // rows, hides select-all when there are no contacts, and enables Fix Addresses only
            // when at least one contact is selected, e.g. 0 selected leaves it disabled.
            ViewModel.ContactsCollectionChanged += (o, e) =>
            {
                UpdateDataSource();
                _selectAllCheckBox.Hidden = ViewModel.ContactsCount <= 0;
                _fixAddressButton.Enabled = ViewModel.SelectedCount > 0;
            };

            _searchTextField.OnValueChanged += _searchTextField_Changed;
        }

        protected override void InitializeBindings()
        {
            ClearBindings();

            // Replaces any delegate on the collection view, so native selection events reach
            // ContactsCollectionDelegate_SelectionChanged.
            var contactsCollectionViewChangedDelegate = new CollectionViewChangedDelegate();
            contactsCollectionViewChangedDelegate.SelectionChanged += ContactsCollectionDelegate_SelectionChanged;
            this._contactsCollectionview.Delegate = contactsCollectionViewChangedDelegate;
            this._contactsCollectionview.RegisterNib(new NSNib("AddressBookEntryViewItem", NSBundle.MainBundle), "addressBookEntryItem");

            // SelectAll flows to the checkbox, and the checkbox's IsCheckedChanged event carries
            // user clicks back to the view model.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, nameof(ViewModel.SelectAll))
                .ToDestination(_selectAllCheckBox, nameof(DYMOCheckBox.IsChecked))
                .OnDestinationEvent(_selectAllCheckBox, nameof(DYMOCheckBox.IsCheckedChanged)).Bind());

            //Count box
            Bindings.Add(Binding<string>.Create()
             .FromSource(ViewModel, nameof(ViewModel.ContactsCount))
             .ToDestination(_numContactsLabel, nameof(DYMOTextField.StringValue))
             .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumContacts))
             .OneWay()
             .Bind());

            // SelectedCount is formatted into the NumSelected text; the same count also feeds the
            // fixing label further down.
            Bindings.Add(Binding<string>.Create()
             .FromSource(ViewModel, nameof(ViewModel.SelectedCount))
             .ToDestination(_numSelectedLabel, nameof(DYMOTextField.StringValue))
             .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumSelected))
             .OneWay()
             .Bind()); 

            //Sort
            Bindings.Add(Binding<OrderByAddressModel>.Create()
               .FromSource(ViewModel, nameof(ViewModel.SelectedOrder))             
               .ToDestination(_sortByComboBox, nameof(ContactsOrderByComboBox.SelectedItem))
               .OnDestinationEvent(_sortByComboBox, nameof(ContactsOrderByComboBox.OnValueChanged))
               .Bind());

             //Fixing
             Bindings.Add(Binding<bool>.Create()
             .FromSource(ViewModel, nameof(ViewModel.IsFixing))
             .ToDestination(_fixingAddressBox, nameof(NSBox.Hidden))
             .WithConverter(new InverseBoolConverterWithSpinner(_fixingSpinner))
             .OneWay()
             .OnMainThread()
             .Bind());

            // While fixing, the progress label shows how many selected contacts are being fixed.
            Bindings.Add(Binding<string>.Create()
             .FromSource(ViewModel, nameof(ViewModel.SelectedCount))
             .ToDestination(_fixingAddressLabel, nameof(NSTextField.StringValue))
             .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.FixingAddresses))
             .OneWay()
             .Bind());

            Bindings.Add(Binding<string>.Create()
             .FromSource(ViewModel, nameof(ViewModel.FixedCount))
             .ToDestination(_fixedCountLabel, nameof(NSTextField.StringValue))
             .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumFixed))
             .OneWay()
             .Bind());

            Bindings.Add(Binding<string>.Create()
             .FromSource(ViewModel, nameof(ViewModel.ErrorCount))
             .ToDestination(_unableToFixLabel, nameof(NSTextField.StringValue))
             .WithConverter(new IntToStringFormatConverter(ManageContactsLoc.NumError))
             .OneWay()
             .Bind());

            // Marshalled to the main thread because the IsInFixingAddress setter enables and
            // disables controls and reloads the collection view.
            Bindings.Add(Binding<bool>.Create()
               .FromSource(ViewModel, nameof(ViewModel.IsFixing))
               .ToDestination(this, nameof(IsInFixingAddress))
               .OneWay()
               .OnMainThread()
               .Bind());

           // Pressing Fix Addresses runs the view model's FixAddressesCommand.
           Bindings.Add(CommandBinding.Create()
           .WhenButtonPressed(_fixAddressButton)
           .Execute(ViewModel.FixAddressesCommand)
           .Bind());
           }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
             
            // Refreshes the rows from the view model each time the view is shown, so changes made
            // while it was hidden appear.
            UpdateDataSource();  
        }

        public override void ViewWillDisappear()
        {
            // Only the view model's search text is cleared here; the search field's own text is
            // not reset by this code.
            ViewModel.SearchText = string.Empty;
            base.ViewWillDisappear();
        }

        //Update the NSCollectionViewer Datasource
        private void UpdateDataSource()
        {
            if (ViewModel.Contacts != null)
            {
                source.Items = new ObservableCollection<AddressListEntry>(ViewModel.SelectionOperations.FilteredEntries);
                source.SelectedEntries = ViewModel.SelectionOperations.SelectedEntries;
                _contactsCollectionview.DataSource = source;
                _contactsCollectionview.ReloadData();
                _selectAllCheckBox.Text = String.Format(ManageContactsLoc.SelectAllWithCount, source.Items.Count);
            }
        }

        /// <summary>
        /// Reassigns the data source and reloads so that every visible item redraws with the new
        /// Enable state.
        /// </summary>
        private void UpdatePopupScreenEnable(bool value)
        {
            _searchTextField.Enabled = !value;
            _selectAllCheckBox.Enabled = !value;
            source.Enable = !value;
            _contactsCollectionview.DataSource = source;
            _contactsCollectionview.ReloadData();
        }

        //When Collection view has selection event, but this collection is no selection function.It is the mac native framework control
        // It is not convenient to reference the period. So use delegate method.
        private void ContactsCollectionDelegate_SelectionChanged(object sender, EventArgs e)
        {
            // Row clicks are ignored while addresses are being fixed, so the selection cannot
            // change mid-operation.
            if (IsInFixingAddress)
            { 
                return;
            }

            var currentNSSet =this._contactsCollectionview.SelectionIndexPaths;
            if (currentNSSet.Count > 0) 
            {
                // Only the first selected index path is used; that item's checked state and
                // membership in SelectedEntries are toggled together so the two stay in step.
                var key = currentNSSet.First() as NSIndexPath;
                // Entries that are not CloudListEntry give null here and are ignored.
                var item = source.Items.ElementAt((int)key.Item) as CloudListEntry;
                if (item != null)
                {
                    if (!ViewModel.SelectionOperations.SelectedEntries.Contains(item))
                    {
                        item.IsChecked = true;
                        ViewModel.SelectionOperations.SelectedEntries.Add(item);
                    }
                    else
                    {
                        item.IsChecked = false;
                        ViewModel.SelectionOperations.SelectedEntries.Remove(item);
                    }
                    ViewModel.SelectedContactsChanged();
                    // Reloads so the toggled checkbox is redrawn on the row.
                    _contactsCollectionview.ReloadData();
                }
            }
        }

        //Each time check the checkbox
        //When Collection view has selection event, but this collection is no selection function.It is the mac native framework control
        //It is not convenient to reference the period. So use delegate method.
        private void Source_SelectedItemChanged(object sender, EventArgs e)
        {
            // The sender must be an AddressBookEntryViewItem; otherwise the cast gives null and
            // reading AddressEntry throws.
            var item = (sender as AddressBookEntryViewItem).AddressEntry as CloudListEntry;

            //Change check and memory status
            if (item != null)
            {
                if (!ViewModel.SelectionOperations.SelectedEntries.Contains(item))
                {
                    item.IsChecked = true;
                    ViewModel.SelectionOperations.SelectedEntries.Add(item);
                }
                else
                {
                    item.IsChecked = false;
                    ViewModel.SelectionOperations.SelectedEntries.Remove(item);
                }
            }
            // Called even when the entry is not a CloudListEntry, and unlike the delegate path
            // this one does not reload the collection view.
            ViewModel.SelectedContactsChanged(); 
        }

        private void Source_NumberOfItemsChanged(object sender, nint count)
        {
            // Hides select-all when the data source reports zero items and shows it for any other
            // count.
            _selectAllCheckBox.Hidden = (count == 0);
        }

        private void _searchTextField_Changed(object sender, EventArgs e)
        {
            // The search text is set first so that the refresh that follows reads the filtered
            // entries after the view model has the new text.
            ViewModel.SearchText = _searchTextField.StringValue;
            UpdateDataSource();
        }

        /// <summary>
        /// Outlets connected from the nib; each is disposed and set to null in
        /// ReleaseDesignerOutlets.
        /// </summary>
        [Outlet]
        private NSCollectionView _contactsCollectionview { get; set; }

        [Outlet]
        private DYMOButton _fixAddressButton { get; set; }

        [Outlet]
        private NSTextField _fixedCountLabel { get; set; }

        [Outlet]
        private NSBox _fixingAddressBox { get; set; }

        [Outlet]
        private NSTextField _fixingAddressLabel { get; set; }

        [Outlet]
        private DYMOSpinner _fixingSpinner { get; set; }

        [Outlet]
        private NSTextField _numContactsLabel { get; set; }

        [Outlet]
        private NSTextField _numSelectedLabel { get; set; }

        [Outlet]
        private DYMOTextField _searchTextField { get; set; }

        [Outlet]
        private DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        private ContactsOrderByComboBox _sortByComboBox { get; set; }

        [Outlet]
        private NSTextField _sortByLabel { get; set; }

        [Outlet]
        private NSTextField _unableToFixLabel { get; set; }

        /// <summary>
        /// Disposes each of the thirteen outlets and clears its reference; the null checks make a
        /// repeat call do nothing for outlets already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_contactsCollectionview != null)
            {
                _contactsCollectionview.Dispose();
                _contactsCollectionview = null;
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

            if (_fixingAddressBox != null)
            {
                _fixingAddressBox.Dispose();
                _fixingAddressBox = null;
            }

            if (_fixingAddressLabel != null)
            {
                _fixingAddressLabel.Dispose();
                _fixingAddressLabel = null;
            }

            if (_fixingSpinner != null)
            {
                _fixingSpinner.Dispose();
                _fixingSpinner = null;
            }

            if (_numContactsLabel != null)
            {
                _numContactsLabel.Dispose();
                _numContactsLabel = null;
            }

            if (_numSelectedLabel != null)
            {
                _numSelectedLabel.Dispose();
                _numSelectedLabel = null;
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

            if (_unableToFixLabel != null)
            {
                _unableToFixLabel.Dispose();
                _unableToFixLabel = null;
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
