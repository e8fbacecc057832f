/*
 * Shows a collection of address book contacts with search, sort, select-all and an address-fixing
 * action, driven by a CloudContactsViewModel. One AddressItemCollectionViewDataSource, built in
 * Initialize, feeds the collection view. UpdateDataSource refills its Items from the view model's
 * FilteredEntries when the view appears, the search text changes or the view model reports a
 * contacts change. Selecting an item, or the source's SelectedItemChanged event, toggles a contact
 * in SelectionOperations.SelectedEntries, hands that collection back to the source, reloads and
 * notifies the view model. Bindings push counts and the IsFixing flag into labels, the progress
 * box and IsInFixingAddress, which disables search, select-all and the source while fixing.
 */
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using ObjCRuntime;
using System;
using System.Collections.Generic;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using DataSources;
    using DYMO.AddressBook;
    using DYMO.DCDesktop.ViewModels.AddressBookVMs;
    using DYMO.Application.Mac.ViewControllers;
    using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
    using Binding = DYMO.CrossPlatform.Common.MVVM.Binding;
    using Foundation;

    [Register ("OutlookContactsViewController")]
    public class OutlookContactsViewController : BaseVMNoNewViewController<CloudContactsViewModel>
    {
        /// <summary>
        /// Created once per controller and reused. Its Items and SelectedEntries are replaced, not
        /// the source itself, and it is reassigned as the collection view's DataSource before each
        /// reload.
        /// </summary>
        private AddressItemCollectionViewDataSource source;
        /// <summary>
        /// Backing value for IsInFixingAddress; it is read by the selection handler to ignore
        /// clicks during a fix.
        /// </summary>
        private bool _isInFixingAddress = false;

        #region Outlets

        [Outlet]
        private NSCollectionView   _contactsCollectionView { get; set; }

        [Outlet]
        private NSTextField _contactsCountLabel { get; set; }

        [Outlet]
        private NSTextField _contactsSelectedLabel { get; set; }

        [Outlet]
        private AppKit.NSBox _fixingAdressBox { get; set; }

        [Outlet]
        private CustomControls.DYMOButton   _fixAddressButton { get; set; }

        [Outlet]
        private NSTextField _fixedCountLabel { get; set; }

        [Outlet]
        private NSTextField _fixingAddressLabel { get; set; }

        [Outlet]
        private CustomControls.DYMOSpinner _fixingSpinner { get; set; }

        [Outlet]
        private CustomControls.DYMOTextField    _searchTextField { get; set; }

        [Outlet]
        private CustomControls.DYMOCheckBox _selectAllCheckBox { get; set; }

        [Outlet]
        private CustomControls.ContactsOrderByComboBox _sortByComboBox { get; set; }

        [Outlet]
        private NSTextField _sortByLabel { get; set; }

        [Outlet]
        private NSTextField _unableToFixCountLabel { get; set; }

        #endregion

        #region Constructors

        // Called when created from unmanaged code
        public OutlookContactsViewController (NativeHandle handle) : base (handle)
        {
            // Every constructor calls Initialize, so the source and its event handlers exist
            // before SetControlProperties or any binding touches them.
            Initialize ();
        }

        [Export ("initWithCoder:")]
        public OutlookContactsViewController (NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        /// <summary>
        /// Loads the OutlookContactsView nib from the main bundle.
        /// </summary>
        public OutlookContactsViewController ()
            : base ("OutlookContactsView", NSBundle.MainBundle)
        {
            Initialize ();
        }

        // Shared initialization code
        private void Initialize ()
        {
            // The two handlers subscribed here keep the select-all checkbox and the selected set
            // in step with the source. Editing is turned off and grouping on for every item the
            // source shows.
            source = new AddressItemCollectionViewDataSource ();
            source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
            source.SelectedItemChanged  += Source_SelectCheckboxItemChanged;
            source.EnableEditing    = false;
            source.EnableGrouping    = true;
        }
        #endregion

        public bool IsInFixingAddress
        {
            get { return this._isInFixingAddress; }
            // Besides storing the flag, the setter enables or disables the interactive controls.
            // The IsFixing binding sets this on the main thread, so a fix in progress locks the
            // list.
            set { this._isInFixingAddress = value; UpdatePopupScreenEnable(value); }
        }

        protected override void SetControlProperties ()
        {
            // The cast requires the nib's collection view to use a flow layout; any other layout
            // throws InvalidCastException here. Each item is 570 by 110 points with 2 points
            // between items and no section inset.
            var collectionViewLayout        = (NSCollectionViewFlowLayout)_contactsCollectionView.CollectionViewLayout;
            collectionViewLayout.SectionInset       = new NSEdgeInsets(0, 0, 0, 0);
            collectionViewLayout.ItemSize           = new CGSize(570, 110);
            collectionViewLayout.MinimumInteritemSpacing = 2;

            _searchTextField.BackgroundColor        = Application.Mac.Styles.UIColors.UIMain;
            _searchTextField.TextColor              = Application.Mac.Styles.UIColors.TextColor;
            _searchTextField.PlaceholderString      = ManageContactsLoc.Search;
            _searchTextField.FocusRingType          = NSFocusRingType.None;
            // Search text is read through the field's OnValueChanged event, subscribed at the end
            // of this method.
            _searchTextField.EnableUndoServiceNotification = false;

            _selectAllCheckBox.Text                 = ManageContactsLoc.SelectAll;
            _selectAllCheckBox.IsChecked            = false;

            // SmallBody sets the small body font with the default text color; the label keeps a
            // transparent background.
            _sortByLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
            _sortByLabel.StringValue                = ManageContactsLoc.SortBy;
            // The combo box lists ViewModel.OrderByList and shows each entry's DisplayName; the
            // chosen entry reaches the view model through the SelectedOrder binding.
            this._sortByComboBox.SetDataSource ("DisplayName", this.ViewModel.OrderByList);

            _contactsCountLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.Body);
            _contactsSelectedLabel.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.Body);

            _fixAddressButton.Style                 = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
            _fixAddressButton.Text                  = ManageContactsLoc.FixAddresses;
            _fixAddressButton.Image                 = NSImage.ImageNamed ("group-7");
            _fixAddressButton.ImagePosition         = NSCellImagePosition.ImageLeft;

            // These subscriptions are made here, not in Initialize, because they need the loaded
            // outlets and the ViewModel.
            this.ViewModel.ContactsCollectionChanged += this.ViewModel_ContactsCollectionChanged;
            this._searchTextField.OnValueChanged += this._searchTextField_Changed;
        }

        protected override void InitializeBindings ()
        {
            // Runs before any binding is added to this.Bindings.
            ClearBindings ();

            // A new delegate is created on each call, and its SelectionChanged event toggles the
            // clicked contact. The item nib is registered under the same identifier string that is
            // passed here.
            var collectionViewDelegate = new Delegates.CollectionViewChangedDelegate ();
            collectionViewDelegate.SelectionChanged     += this.ContactsCollectionDelegate_SelectionChanged;
            this._contactsCollectionView.Delegate       = collectionViewDelegate;
            this._contactsCollectionView.RegisterNib (new NSNib ("AddressBookEntryViewItem", NSBundle.MainBundle), "addressBookEntryItem");

            // This binding listens to IsCheckedChanged, so it carries changes both ways: checking
            // select-all updates ViewModel.SelectAll, and the view model can set the checkbox.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<bool>.Create ()
                                                                     .FromSource (this.ViewModel, "SelectAll")
                                                                     .ToDestination (this._selectAllCheckBox, "IsChecked")
                                                                     .OnDestinationEvent (this._selectAllCheckBox, "IsCheckedChanged")
                                                                     .Bind ());

            // The converter puts the integer count into the localized NumContacts format string,
            // turning a count such as 12 into the label text.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<string>.Create ()
                                                                          .FromSource (this.ViewModel, "ContactsCount")
                                                                          .ToDestination (this._contactsCountLabel, "StringValue")
                                                                          .WithConverter (new Converters.IntToStringFormatConverter (ManageContactsLoc.NumContacts))
                                                                          .OneWay ()
                                                                          .Bind ());
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<string>.Create ()
                                                                          .FromSource (this.ViewModel, "SelectedCount")
                                                                          .ToDestination (this._contactsSelectedLabel, "StringValue")
                                                                          .WithConverter (new Converters.IntToStringFormatConverter (ManageContactsLoc.NumSelected))
                                                                          .OneWay ()
                                                                          .Bind ());
            // Two-way like the select-all binding: OnValueChanged on the combo box writes the
            // chosen OrderByAddressModel back to SelectedOrder.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<DYMO.DCDesktop.Models.OrderByAddressModel>.Create ()
                                                                          .FromSource (this.ViewModel, "SelectedOrder")
                                                                          .ToDestination (this._sortByComboBox, "SelectedItem")
                                                                          .OnDestinationEvent (this._sortByComboBox, "OnValueChanged")
                                                                          .Bind ());

            // Drives the fixing box's Hidden value from IsFixing through a converter that is also
            // given the spinner. OnMainThread is used because IsFixing can change while the fix
            // command is running.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<bool>.Create ()
                                                                          .FromSource (this.ViewModel, "IsFixing")
                                                                          .ToDestination (this._fixingAdressBox, "Hidden")
                                                                          .WithConverter (new Converters.InverseBoolConverterWithSpinner(this._fixingSpinner))
                                                                          .OneWay ()
                                                                          .OnMainThread ()
                                                                          .Bind ());

            // SelectedCount feeds both the selected label and the fixing label, so the fixing
            // message shows how many contacts were selected when the fix began.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<string>.Create ()
                                                                          .FromSource (this.ViewModel, "SelectedCount")
                                                                          .ToDestination (this._fixingAddressLabel, "StringValue")
                                                                          .WithConverter (new Converters.IntToStringFormatConverter (ManageContactsLoc.FixingAddresses))
                                                                          .OneWay ()
                                                                          .Bind ());

            this.Bindings.Add (Binding.Implementation.Bindings.Binding<string>.Create ()
                                                                          .FromSource (this.ViewModel, "FixedCount")
                                                                          .ToDestination (this._fixedCountLabel, "StringValue")
                                                                          .WithConverter (new Converters.IntToStringFormatConverter (ManageContactsLoc.NumFixed))
                                                                          .OneWay ()
                                                                          .Bind ());

            this.Bindings.Add (Binding.Implementation.Bindings.Binding<string>.Create ()
                                                                          .FromSource (this.ViewModel, "ErrorCount")
                                                                          .ToDestination (this._unableToFixCountLabel, "StringValue")
                                                                          .WithConverter (new Converters.IntToStringFormatConverter (ManageContactsLoc.NumError))
                                                                          .OneWay ()
                                                                          .Bind ());

            // Binds to this controller's own property, so each IsFixing change runs the
            // IsInFixingAddress setter on the main thread.
            this.Bindings.Add (Binding.Implementation.Bindings.Binding<bool>.Create ()
                                                              .FromSource (this.ViewModel, "IsFixing")
                                                              .ToDestination (this, "IsInFixingAddress")
                                                              .OneWay ()
                                                              .OnMainThread ()
                                                              .Bind ());

            // Pressing the fix button runs FixAddressesCommand.
            this.Bindings.Add (Binding.Implementation.Bindings.CommandBinding.Create ()
                                                                   .WhenButtonPressed (this._fixAddressButton)
                                                                   .Execute (this.ViewModel.FixAddressesCommand)
                                                                   .Bind ());
        }

        public override void ViewWillAppear ()
        {
            base.ViewWillAppear ();
            // Rebuilding the source on every appearance picks up contacts or search changes made
            // while the view was hidden.
            UpdateDataSource ();
         }

        public override void ViewWillDisappear()
        {
            // Resets only the view model's SearchText; the text in _searchTextField is not changed
            // here.
            ViewModel.SearchText = String.Empty;
            base.ViewWillDisappear();       
        }

        /// <summary>
        /// Nothing happens while ViewModel.Contacts is null, so the collection view keeps its
        /// earlier data source and items until contacts arrive.
        /// </summary>
        private void UpdateDataSource ()
        {
            if (this.ViewModel.Contacts != null)
            {
                // Items is a new collection built from FilteredEntries, so later changes to the
                // view model's filtered list do not reach the source until this runs again.
                this.source.Items = new ObservableCollection<AddressListEntry> (this.ViewModel.SelectionOperations.FilteredEntries);
                // A copy of the selected entries, unlike the toggle handlers, which hand over the
                // view model's own SelectedEntries collection.
                this.source.SelectedEntries = new List<AddressListEntry> (this.ViewModel.SelectionOperations.SelectedEntries.Select (s => s));

                this._contactsCollectionView.DataSource = this.source;
                this._contactsCollectionView.ReloadData ();
                // The select-all text counts what is shown, not all contacts; with 25 filtered
                // items the SelectAllWithCount format receives 25.
                this._selectAllCheckBox.Text = String.Format (ManageContactsLoc.SelectAllWithCount, this.source.Items.Count);
            }
        }

        /// <summary>
        /// While fixing (value true) the search field, the select-all checkbox and the source are
        /// disabled, and they are enabled again when the flag clears.
        /// </summary>
        private void UpdatePopupScreenEnable (bool value)
        {
            _searchTextField.Enabled    = !value;
            _selectAllCheckBox.Enabled  = !value;
            source.Enable               = !value;

            // Reassigning and reloading makes the visible items rebuild with the new Enable value
            // of the source.
            this._contactsCollectionView.DataSource = this.source;
            this._contactsCollectionView.ReloadData ();
        }

        private void ViewModel_ContactsCollectionChanged (object sender, System.EventArgs e)
        {
            UpdateDataSource ();
            // With zero or fewer contacts the select-all checkbox is hidden; the fix button is
            // enabled only when at least one contact is selected.
            this._selectAllCheckBox.Hidden = this.ViewModel.ContactsCount <= 0;
            this._fixAddressButton.Enabled = this.ViewModel.SelectedCount > 0;
        }

        private void ContactsCollectionDelegate_SelectionChanged (object sender, EventArgs e)
        {
            // While a fix runs, selection clicks leave the selected set unchanged.
            if (this.IsInFixingAddress)
            {
                return;
            }

            // Only the first selected index path is used. Its Item value indexes straight into
            // source.Items, so it must be within Items.Count or ElementAt throws.
            var selectedIndexPaths  = this._contactsCollectionView.SelectionIndexPaths;
            if (selectedIndexPaths.Count > 0)
            {
                var indexPath   = selectedIndexPaths.First () as NSIndexPath;
                // Entries that are not CloudListEntry give null and are ignored.
                var option      = this.source.Items.ElementAt ((int)indexPath.Item) as CloudListEntry;
                if (option != null)
                {
                    // Toggle: an entry not yet in SelectedEntries is checked and added, and an
                    // entry already there is unchecked and removed, so a second click on the same
                    // item undoes the first.
                    if (!this.ViewModel.SelectionOperations.SelectedEntries.Contains (option))
                    {
                        option.IsChecked = true;
                        this.ViewModel.SelectionOperations.SelectedEntries.Add (option);
                    }
                    else
                    {
                        option.IsChecked = false;
                        this.ViewModel.SelectionOperations.SelectedEntries.Remove (option);
                    }

                    // From here on the source holds the view model's own SelectedEntries
                    // collection, and the reload redraws check marks from it.
                    this.source.SelectedEntries = this.ViewModel.SelectionOperations.SelectedEntries;
                    this._contactsCollectionView.ReloadData ();
                    // The view model is told only after the selected set is final.
                    this.ViewModel.SelectedContactsChanged ();
                }
            }
        }

        /// <summary>
        /// Same toggle rule as the selection handler, but reached through the source's
        /// SelectedItemChanged event, and it does not check IsInFixingAddress.
        /// </summary>
        private void Source_SelectCheckboxItemChanged (object sender, EventArgs e)
        {
            // The sender must be an AddressBookEntryViewItem; any other sender makes the member
            // access throw. A non-cloud entry only skips the toggle.
            var item    = (sender as Views.AddressBookEntryViewItem).AddressEntry as CloudListEntry;
            if (item != null)
            {
                if (!this.ViewModel.SelectionOperations.SelectedEntries.Contains (item))
                {
                    item.IsChecked = true;
                    this.ViewModel.SelectionOperations.SelectedEntries.Add (item);
                }
                else
                { 
                    item.IsChecked = false;
                    this.ViewModel.SelectionOperations.SelectedEntries.Remove (item);
                }
            }

            // The reload and notification run even when no entry was toggled.
            this.source.SelectedEntries = this.ViewModel.SelectionOperations.SelectedEntries;
            this._contactsCollectionView.ReloadData ();
            this.ViewModel.SelectedContactsChanged ();
        }

        private void Source_NumberOfItemsChanged (object sender, nint count)
        {
            // A count of zero hides the select-all checkbox; any other count shows it.
            _selectAllCheckBox.Hidden       = count == 0;
        }

        private void _searchTextField_Changed (object sender, System.EventArgs e)
        {
            // Each edit writes the text into the view model first, so the UpdateDataSource call
            // that follows reads FilteredEntries already filtered by the new text.
            this.ViewModel.SearchText = this._searchTextField.StringValue;
            UpdateDataSource ();
        }

        /// <summary>
        /// Disposes each outlet and sets it to null; the null checks let this run when some outlets
        /// were never connected or were already released.
        /// </summary>
        private void ReleaseDesignerOutlets ()
        {
            if (_contactsCollectionView != null)
            {
                _contactsCollectionView.Dispose ();
                _contactsCollectionView = null;
            }

            if (_contactsCountLabel != null)
            {
                _contactsCountLabel.Dispose ();
                _contactsCountLabel = null;
            }

            if (_contactsSelectedLabel != null)
            {
                _contactsSelectedLabel.Dispose ();
                _contactsSelectedLabel = null;
            }

            if (_fixAddressButton != null)
            {
                _fixAddressButton.Dispose ();
                _fixAddressButton = null;
            }

            if (_fixedCountLabel != null)
            {
                _fixedCountLabel.Dispose ();
                _fixedCountLabel = null;
            }

            if (_fixingAddressLabel != null)
            {
                _fixingAddressLabel.Dispose ();
                _fixingAddressLabel = null;
            }

            if (_fixingAdressBox != null)
            {
                _fixingAdressBox.Dispose ();
                _fixingAdressBox = null;
            }

            if (_fixingSpinner != null)
            {
                _fixingSpinner.Dispose ();
                _fixingSpinner = null;
            }

            if (_searchTextField != null)
            {
                _searchTextField.Dispose ();
                _searchTextField = null;
            }

            if (_selectAllCheckBox != null)
            {
                _selectAllCheckBox.Dispose ();
                _selectAllCheckBox = null;
            }

            if (_unableToFixCountLabel != null)
            {
                _unableToFixCountLabel.Dispose ();
                _unableToFixCountLabel = null;
            }

            if (_sortByLabel != null)
            {
                _sortByLabel.Dispose ();
                _sortByLabel = null;
            }

            if (_sortByComboBox != null)
            {
                _sortByComboBox.Dispose ();
                _sortByComboBox = null;
            }
        }
    }
}
