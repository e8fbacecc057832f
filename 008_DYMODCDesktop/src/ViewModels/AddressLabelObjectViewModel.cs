/*
 * Lets the user fill an address object on a label from address lists, and keeps that choice in
 * step with the shared data table. The lists are local address book lists loaded from
 * AddressBookDB, followed by cloud contact lists with negative IDs. Checking entries goes through
 * SelectionOperations, and SyncWithDataService writes the checked entries into an
 * "AddressBook_<object name>" column of DataService.CurrentDataTable, one address per row. The
 * same view model also runs address correction through AddressFixer and IMB barcode toggles, each
 * wrapped in an undo transaction. Events from ManageVM.DymoVM and EventService keep the lists,
 * entries and selection current. The constructor starts LoadAddressLists, which selects the first
 * local list, and that selection in turn triggers LoadEntries.
 */
using DYMO.AddressBook;
using static DYMO.AddressBook.AddressBookDB;
using DYMO.AddressBook.Models;
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Entities;
using DYMO.CrossPlatform.Common.EventManager;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.LocProvider;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Helpers;
using DYMO.DCDesktop.Resources.Helpers;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using DYMO.DCDesktop.Views.Dialogs;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DataColumn = DYMO.LabelAPI.DataColumn;
using DataRow = DYMO.LabelAPI.DataRow;
using DataTable = DYMO.LabelAPI.DataTable;

namespace DYMO.DCDesktop.ViewModels
{
    public class AddressLabelObjectViewModel : BaseTextLabelObjectViewModel<IAddressObject>
    {
        private readonly bool EnableOldDesign = true;
        private bool _isFixAddressEnabled = true;
        /// <summary>
        /// Subscription ticket returned by Subscribe for AddressListEntryEditedEvent;
        /// UnSubscribeToEvents uses it to unsubscribe and resets it to null.
        /// </summary>
        private object _entryEditedTicket;
        private bool _suppressCollectionsHaveChanged;
        /// <summary>
        /// Number of cloud lists appended after the local lists in AddressLists (two, or three with
        /// the APPLE_LIST_ID entry). "Count &gt; _externalListCount" means at least one local list
        /// exists, and "Count - _externalListCount" is where new local lists are inserted.
        /// </summary>
        private int _externalListCount;
        /// <summary>
        /// Each LoadEntriesAsync call cancels the previous source and creates a new one, so a
        /// slower earlier cloud load sees cancellation and does not overwrite AddressEntries.
        /// </summary>
        private CancellationTokenSource _authorizationCts;

        public readonly SelectionContactActions SelectionOperations;
        public event EventHandler CollectionsHaveChanged;
        public event EventHandler ListsHaveChanged;
        /// <summary>
        /// Ticket for this instance's DataTableChangedEvent subscription; SyncWithDataService
        /// replaces it around its own Publish.
        /// </summary>
        object CurrentTableChangedTicket { get; set; }

        /// <summary>
        /// Negative IDs mark cloud lists and are mapped to their view models in
        /// GetCloudContactsViewModelById; positive IDs are local address book lists.
        /// </summary>
        private const int GOOGLE_LIST_ID = -1;
        private const int OUTLOOK_LIST_ID = -2;
        private const int APPLE_LIST_ID = -7;
        private DelegateCommand _fixAddressCommand;
        /// <summary>
        /// Created lazily on first access; CanFixAddress decides whether it can execute.
        /// </summary>
        public ICommand FixAddressCommand => _fixAddressCommand ?? (_fixAddressCommand = new DelegateCommand(OnFixAddress, CanFixAddress));
        /// <summary>
        /// Allowed when there is no data table, or when the current table was not filled from the
        /// address book.
        /// </summary>
        private bool CanFixAddress() => DataService.CurrentDataTable == null || DataService.CurrentDataTable.IsFromAddressBook == false;

        /// <summary>
        /// Sends the label's current text to AddressFixer.CorrectAddress and writes the result back
        /// only if it differs. UnableToFixAddressException sets HasFixError to true; an unreachable
        /// service is only logged.
        /// </summary>
        private async void OnFixAddress()
        {
            string origAddress = LabelObject.FormattedText.ToString();

            // Empty or whitespace text returns before IsFixing is set, so no busy state is shown.
            if (string.IsNullOrWhiteSpace(origAddress))
            {
                return;
            }

            IsFixing = true;

            try
            {
                Task<string> formatTask = AddressFixer.CorrectAddress(origAddress);

                // The two-second delay runs alongside the correction, so the busy state lasts at
                // least two seconds: a result after 0.3 s is shown at 2 s, and a result after 5 s
                // is shown at 5 s. Reading Result after the await does not block.
                await Task.WhenAll(Task.Delay(2000), formatTask);
                string formatted = formatTask.Result;

                // When the service returns identical text, nothing is written and HasFixError
                // keeps its previous value.
                if (formatted != origAddress)
                {
                    // Putting the replacement inside one transaction makes it a single undo step.
                    using (UndoService.CreateTransaction())
                    {
                        LabelObject.FormattedText.SetString(formatted, null);
                    }

                    HasFixError = false;
                }
            }
            catch (AddressFixer.UnableToFixAddressException ex)
            {
                DYMOLog.Error(ex);
                HasFixError = true;
            }
            catch (AddressFixer.AddressFixingApiUnreacheableException ex)
            {
                // An unreachable service leaves HasFixError untouched, so no error indicator is
                // shown for it.
                DYMOLog.Error(ex);
            }

            IsFixing = false;
        }
        
        private DelegateCommand _openManageContactCommand;
        public ICommand OpenManageContactCommand => _openManageContactCommand ?? (_openManageContactCommand = new DelegateCommand(OnOpenManageContact));
        /// <summary>
        /// Opens the management dialog on the shared ManageVM, then runs its CloseCommand once
        /// ShowManageContactDialog returns.
        /// </summary>
        private void OnOpenManageContact()
        {
            UserInteractionService.ShowManageContactDialog(ManageVM, ManageContactsLoc.ManageContacts);
            ManageVM.CloseCommand.Execute(null);
        }

        /// <summary>
        /// Written by OnAddressBookMappedColumnsChanged when the text object's mapped columns
        /// change.
        /// </summary>
        public bool IsFixAddressEnabled
        {
            get { return _isFixAddressEnabled; }
            set
            {
                _isFixAddressEnabled = value;
                OnPropertyChanged(nameof(IsFixAddressEnabled));
            }
        }

        private bool _isFixing;
        public bool IsFixing
        {
            get { return _isFixing; }
            set
            {
                _isFixing = value;
                OnPropertyChanged(nameof(IsFixing));
            }
        }

        private bool? _hasFixError;
        /// <summary>
        /// Three states: null means no correction result yet (reset whenever SelectedContact is
        /// set), true means the last correction failed, and false means the last correction changed
        /// the text.
        /// </summary>
        public bool? HasFixError
        {
            get { return _hasFixError; }
            set
            {
                _hasFixError = value;
                OnPropertyChanged(nameof(HasFixError));
            }
        }

        private bool _isLoadingEntries;
        public bool IsLoadingEntries
        {
            get { return _isLoadingEntries; }
            set
            {
                _isLoadingEntries = value;
                OnPropertyChanged(nameof(IsLoadingEntries));
            }
        }

        private bool _isMappedAddressObjectSelected;
        /// <summary>
        /// The getter reports false while entries are loading, whatever the stored value.
        /// </summary>
        public bool IsMappedAddressObjectSelected
        {
            get { return !IsLoadingEntries && _isMappedAddressObjectSelected; }
            set
            {
                _isMappedAddressObjectSelected = value;
                OnPropertyChanged(nameof(IsMappedAddressObjectSelected));
            }
        }

        private DYMOContact _selectedContact;
        public DYMOContact SelectedContact
        {
            get { return _selectedContact; }
            // Writes "FullName", a newline, then the default mailing address into the label text
            // as one undo step. A null contact only resets HasFixError; the return inside the
            // using block still disposes the transaction.
            set
            {
                _selectedContact = value;
                OnPropertyChanged(nameof(SelectedContact));
        
                using (UndoService.CreateTransaction())
                {
                    HasFixError = null;
        
                    if (_selectedContact == null)
                    {
                        return;
                    }

                    LabelObject.FormattedText.SetString(
                        $"{_selectedContact.FullName}{Environment.NewLine}{_selectedContact.DefaultMailingAddress.Value}", null);
                }
            }
        }

        /// <summary>
        /// Turning the barcode on always places it BelowAddress. Turning it off sets None.
        /// IsIMBBarcodeBelow is raised as well because the position changed.
        /// </summary>
        public bool ShowIMBBarcode
        {
            get { return LabelObject.BarcodePosition != EIMBBarcodePosition.None; }
            set
            {
                using (UndoService.CreateTransaction())
                {
                    if (value)
                    {
                        LabelObject.BarcodePosition = EIMBBarcodePosition.BelowAddress;
                    }
                    else
                    {
                        LabelObject.BarcodePosition = EIMBBarcodePosition.None;
                    }
                }

                OnPropertyChanged(nameof(ShowIMBBarcode));
                OnPropertyChanged(nameof(IsIMBBarcodeBelow));
            }
        }

        /// <summary>
        /// Setting false does nothing; the position only moves away from BelowAddress through
        /// IsIMBBarcodeAbove or ShowIMBBarcode.
        /// </summary>
        public bool IsIMBBarcodeBelow
        {
            get { return LabelObject.BarcodePosition == EIMBBarcodePosition.BelowAddress; }
            set
            {
                using (UndoService.CreateTransaction())
                {
                    if (value)
                    {
                        LabelObject.BarcodePosition = EIMBBarcodePosition.BelowAddress;
                    }
                }

                OnPropertyChanged(nameof(IsIMBBarcodeBelow));
            }
        }

        /// <summary>
        /// IsIMBBarcodeBelow is raised too, because choosing Above makes Below false.
        /// </summary>
        public bool IsIMBBarcodeAbove
        {
            get { return LabelObject.BarcodePosition == EIMBBarcodePosition.AboveAddress; }
            set
            {
                using (UndoService.CreateTransaction())
                {
                    if (value)
                    {
                        LabelObject.BarcodePosition = EIMBBarcodePosition.AboveAddress;
                    }
                }

                OnPropertyChanged(nameof(IsIMBBarcodeAbove));
                OnPropertyChanged(nameof(IsIMBBarcodeBelow));
            }
        }

        /// <summary>
        /// True when the UI language is English, or CanApplyIMB is true, or the barcode is already
        /// shown, so it can still be turned off. Example: German UI, ValidateUSAddress false and
        /// position None gives false; the same with BelowAddress gives true.
        /// </summary>
        public bool CanApplyIMBToggle
        {
            get
            {
                bool originalValidateUSAddress = CanApplyIMB;
                return (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "en" || originalValidateUSAddress || !originalValidateUSAddress && ShowIMBBarcode);
            }
        }

        /// <summary>
        /// A null ValidateUSAddress counts as allowed.
        /// </summary>
        public bool CanApplyIMB => LabelObject.ValidateUSAddress == null || (bool) LabelObject.ValidateUSAddress;

        private string _searchText;
        /// <summary>
        /// SetField returns false when the text is unchanged, and then nothing else runs. Otherwise
        /// the setter refilters, recomputes SelectAll when the search is cleared, re-applies
        /// select-all to the new filter, and raises CollectionsHaveChanged.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (!SetField(ref _searchText, value))
                {
                    return;
                }

                RefreshFilteredEntries();

                if (string.IsNullOrWhiteSpace(_searchText))
                {
                    SetSelectAllValue();
                }

                // While select-all is active, entries that newly match the filter are checked too;
                // IsLoadingEntries is held true during this and reset in finally.
                if (_selectAll)
                {
                    IsLoadingEntries = true;

                    try
                    {
                        SelectAllEntriesWithoutNotify();
                    }
                    finally
                    {
                        IsLoadingEntries = false;
                    }
                }
              
                CollectionsHaveChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Refreshes the FilteredEntries collection by applying ContainsChars filter on the SelectionOperations.AllEntries with the search string set in SearchText property.
        /// Call it when AllEntries collection is modified, search is performed or search string cleared.
        /// </summary>
        private void RefreshFilteredEntries()
        {
            // AddressEntries is null before the first load, in which case null is passed as the
            // list.
            SelectionOperations.UpdateFilteredList(_searchText, AddressEntries?.ToList());
        }

        private EnumerableCollection<AddressList> _addressLists;
        public EnumerableCollection<AddressList> AddressLists
        {
            get
            {
                return _addressLists;
            }
            set
            {
                _addressLists = value;
                OnPropertyChanged(nameof(AddressLists));
            }
        }

        private AddressList _selectedAddressList;
        /// <summary>
        /// The getter lazily picks the first list with ID &gt; 0 when none is selected and a local
        /// list exists. The setter clears the search and select-all (which unselects entries and
        /// syncs the table) before loading entries for the new list.
        /// </summary>
        public AddressList SelectedAddressList
        {
            get
            {
                if (_selectedAddressList == null && AddressLists?.Count > _externalListCount)
                {
                    _selectedAddressList = AddressLists.FirstOrDefault(w => w.ID > 0);
                }

                return _selectedAddressList;
            }
            set
            {
                _selectedAddressList = value;
                SearchText = string.Empty;
                SelectAll = false;
                OnPropertyChanged(nameof(SelectedAddressList));

                // LoadEntries is async void, so the setter returns before the entries arrive.
                LoadEntries();
            }
        }

        private EnumerableCollection<AddressListEntry> _addressEntries;
        public EnumerableCollection<AddressListEntry> AddressEntries
        {
            get
            {
                return _addressEntries;
            }
            set
            {
                _addressEntries = value;
                OnPropertyChanged(nameof(AddressEntries));
            }
        }

        public int SelectedEntriesCount
        {
            get
            {
                // Returns 0 when SelectionOperations or its SelectedEntries is null.
                return SelectionOperations?.SelectedEntries?.Count ?? 0;
            }
        }

        private ManageContactViewModel _manageVM;

        /// <summary>
        /// Shared across view models through LabelAppService.CurrentManageContactViewModel: the
        /// first access creates and registers one, later accesses reuse the registered instance.
        /// </summary>
        private ManageContactViewModel ManageVM
        {
            get
            {
                if (_manageVM == null)
                {
                    if (LabelAppService.CurrentManageContactViewModel == null)
                    {
                        _manageVM = new ManageContactViewModel();
                        LabelAppService.CurrentManageContactViewModel = _manageVM;
                    }
                    else
                    {
                        _manageVM = LabelAppService.CurrentManageContactViewModel as ManageContactViewModel;
                    }
                }

                return _manageVM;
            }
        }

        private bool _selectAll;
        /// <summary>
        /// The setter runs SelectAllEntries or UnselectAllEntries even if the value did not change,
        /// so each set resyncs the data table.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                OnPropertyChanged(nameof(SelectAll));

                if (value)
                {
                    SelectAllEntries();
                }
                else
                {
                    UnselectAllEntries();
                }
            }
        }

        /// <summary>
        /// Sets the backing field directly, so the select/unselect logic of SelectAll is not run.
        /// Example: three filtered entries all checked with count 3 gives true; an empty filtered
        /// list makes All true but count 0, so the result is false.
        /// </summary>
        private void SetSelectAllValue()
        {
            _selectAll = SelectionOperations.FilteredEntries.All(x => x.IsChecked) && SelectedEntriesCount > 0;
            OnPropertyChanged(nameof(SelectAll));
        }
        
        /// <summary>
        /// SelectionOperations is created before any handler can run, with OnSelectedEntry as its
        /// callback. LoadAddressLists is async void, so the constructor returns before the lists
        /// arrive.
        /// </summary>
        public AddressLabelObjectViewModel(IAddressObject labelObject)
        {
            LabelObject = labelObject;
            SelectionOperations = new SelectionContactActions(OnSelectedEntry);

            // These handlers mirror changes made in the contact management dialog's local lists
            // into this view model.
            ManageVM.DymoVM.ListNameChanged += DymoVM_ListNameChanged;
            ManageVM.DymoVM.ListAdded += DymoVM_ListAdded;
            ManageVM.DymoVM.ListRemoved += DymoVM_ListRemoved;
            ManageVM.DymoVM.EntryAdded += DymoVM_EntryAdded;
            ManageVM.DymoVM.EntriesDeleted += DymoVM_EntriesDeleted;

            LoadAddressLists();
            EventService.GetEvent<AddressEntriesFromAddressObjectAddedEvent>().Subscribe(OnAddressEntryChangedFromAddressObjectControl);
            CurrentTableChangedTicket = EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnCurrentTableHasChanged);

            EventService.GetEvent<CurrentLabelObjectsChangedEvent>().Subscribe(OnCurrentLabelObjectsChanged);
        }

        /// <summary>
        /// Raises the IMB properties for the new object, then reconciles the selection with the
        /// data table. With checked entries and an empty or missing table, the table is rebuilt
        /// from the selection; with existing rows, SyncWithCurrentLabel may clear the selection.
        /// Without checked entries, a leftover address book column may be removed.
        /// </summary>
        protected override async void OnLabelObjectChanged()
        {
            base.OnLabelObjectChanged();

            OnPropertyChanged(nameof(CanApplyIMB)); //since non-english countries are not supporting this. so this is false and does not changed in case of language change
            OnPropertyChanged(nameof(ShowIMBBarcode)); //to update checkbox
            OnPropertyChanged(nameof(CanApplyIMBToggle));
            OnPropertyChanged(nameof(IsIMBBarcodeAbove));
            OnPropertyChanged(nameof(IsIMBBarcodeBelow));

            if (SelectedEntriesCount > 0)
            {
                // A missing table and a table with zero rows both take the rebuild path.
                if (DataService?.CurrentDataTable == null || DataService.CurrentDataTable?.Rows?.Count < 1)
                {
                    SyncWithDataService();
                }
                else
                {
                    SyncWithCurrentLabel();
                }
            }
            else if (DataService.CurrentDataTable?.HasAddressBookColumn() == true)
            {
                SyncWithCurrentTable();
            }
            
            if (LabelObject is TextObject textObject)
            {
                // Removing before adding keeps exactly one subscription when the same object is
                // set again.
                textObject.AddressBookMappedColumnsChanged -= OnAddressBookMappedColumnsChanged;
                textObject.AddressBookMappedColumnsChanged += OnAddressBookMappedColumnsChanged;
            }
        }

        private void SyncWithCurrentLabel()
        {
            bool hasColumn = false;

            // Ok, this logic is going to be a bit confusing...
            // Let's break it down in different situations:
            // 1. CurrentLabel != null && CurrentLabel.LayoutManager.LabelObjects.Count > 0 if there are objects on the label
            //  -> search for the current address object and check if it's part the current datatable (hasMyAddressBookColumn). At that moment we don't know if the addressobject is part of the current label, therefore the check with CurrentLabel.LayoutManager.LabelObjects.Count > 0
            //     -> no -> clear address list, don't do anything
            //     -> yes -> do nothing
            // 2. CurrentLabel != null && CurrentLabel.LayoutManager.LabelObjects.Count == 0. There is no label or no labelobjects
            //  -> if the table has an address book column -> clear address list

            if (CurrentLabel.LayoutManager?.LabelObjects?.Count > 0)
            {
                // Only AddressObject instances are checked; the loop stops at the first object
                // whose own "AddressBook_" column is in the table.
                foreach (var addressObject in CurrentLabel.LayoutManager.LabelObjects.OfType<AddressObject>())
                {
                    if (DataService.CurrentDataTable.HasMyAddressBookColumn("AddressBook_" + addressObject.Name))
                    {
                        hasColumn = true;
                        break;
                    }
                }

                if (!hasColumn)
                {
                    UnselectAllEntriesWithoutNotify();
                }
            }
            else if (DataService.CurrentDataTable.HasAddressBookColumn())
            {
                UnselectAllEntriesWithoutNotify();
            }
        }

        /// <summary>
        /// Removes an address book column that no address object on the current label owns.
        /// Example: the table has "AddressBook_Address1" but the label's only address object is
        /// named "Address2", so that column is removed.
        /// </summary>
        private void SyncWithCurrentTable()
        {
            bool hasColumn = false;
            if (CurrentLabel.LayoutManager.LabelObjects.Count > 0)
            {
                foreach (var addressObject in CurrentLabel.LayoutManager.LabelObjects.OfType<AddressObject>())
                {
                    if (DataService.CurrentDataTable.HasMyAddressBookColumn("AddressBook_" + addressObject.Name))
                    {
                        hasColumn = true;
                        break;
                    }
                }
            }

            if (!hasColumn)
            {
                // Only the first column whose name starts with "AddressBook_" is removed per call.
                DataService.RemoveColumnFromCurrentDataTable(DataService?.CurrentDataTable?.Columns?.FirstOrDefault(c => c.ColumnName.StartsWith("AddressBook_")));
            }
        }

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            // The ticket is kept so UnSubscribeToEvents can detach this handler.
            _entryEditedTicket = EventService.GetEvent<AddressListEntryEditedEvent>().Subscribe(OnEntryEdited);
        }

        protected override void UnSubscribeToEvents()
        {
            base.UnSubscribeToEvents();

            if (_entryEditedTicket != null)
            {
                EventService.GetEvent<AddressListEntryEditedEvent>().Unsubscribe(_entryEditedTicket);
                _entryEditedTicket = null;
            }
        }
        
        /// <summary>
        /// Loads the local lists, then appends the cloud entries after them, so local lists always
        /// come first in AddressLists.
        /// </summary>
        private async void LoadAddressLists()
        {
            var lists = await AddressBookDB.Instance.GetLists();
            AddressLists = new EnumerableCollection<AddressList>();
            AddressLists.AddRange(lists);

            var cloudServices = new List<AddressList>
            {
                new AddressList() { ID = GOOGLE_LIST_ID, Name = ManageContactsLoc.GoogleContacts },
                new AddressList() { ID = OUTLOOK_LIST_ID, Name = ManageContactsLoc.MicrosoftOutlook },
            };

            try
            {
                // The APPLE_LIST_ID entry is added only if a registered IContactsHelper reports
                // MacAddressBook; a KeyNotFoundException from the lookup is ignored, leaving two
                // cloud entries.
                if (ServiceLocator.Instance.CreateMany<IContactsHelper>().Any(x => x.Value.ContactProvider == EContactProvider.MacAddressBook))
                {
                    cloudServices.Add(new AddressList() { ID = APPLE_LIST_ID, Name = ManageContactsLoc.AppleContactsMenuTitle });
                }
            }
            catch (KeyNotFoundException) { }

            _externalListCount = cloudServices.Count;
            AddressLists.AddRange(cloudServices);

            // When only cloud entries exist, a default local list is requested from
            // ManageVM.DymoVM; the next check selects the first local list if one is present by
            // then.
            if (AddressLists.Count == _externalListCount)
            {
                await ManageVM.DymoVM.AddDefaultList();
            }

            if (AddressLists.Count > _externalListCount)
            {
                SelectedAddressList = AddressLists.FirstOrDefault(w => w.ID > 0);
            }
        }

        /// <summary>
        /// Async void wrapper so property setters and handlers can start a load without awaiting
        /// it.
        /// </summary>
        private async void LoadEntries(bool isAddedOrRemovedFromAddressObject = false)
        {
            await LoadEntriesAsync(isAddedOrRemovedFromAddressObject);
        }

        /// <summary>
        /// Has two modes. With isAddedOrRemovedFromAddressObject, database entries are merged into
        /// the existing collection so kept entries retain their check state. Otherwise the
        /// selection is cleared and the list is replaced, from the database for non-negative IDs or
        /// from the cloud view model with a cancellation token.
        /// </summary>
        private async Task LoadEntriesAsync(bool isAddedOrRemovedFromAddressObject = false)
        {
            if (SelectedAddressList == null)
            {
                return;
            }

            IsLoadingEntries = true;
            _authorizationCts?.Cancel();
            _authorizationCts = new CancellationTokenSource();

            EnumerableCollection<AddressListEntry> newList = new EnumerableCollection<AddressListEntry>();
            
            // Merging applies only to local lists. For a cloud list, or before any entries exist,
            // AddOrRemoveAddressEntries returns at once and FixSelection resyncs the table
            // instead.
            if (isAddedOrRemovedFromAddressObject)
            {
                newList.AddRange(GetAddressListEntriesForList(await AddressBookDB.Instance.GetEntriesForList(SelectedAddressList)));

                AddOrRemoveAddressEntries(newList);

                FixSelection();
            }
            else
            {
                // Unselecting first clears the table column before the entry collection is
                // swapped.
                UnselectAllEntriesWithoutNotify();

                if (SelectedAddressList.ID >= 0)
                {
                    newList.AddRange(GetAddressListEntriesForList(await AddressBookDB.Instance.GetEntriesForList(SelectedAddressList)));

                    foreach (var item in newList)
                    {
                        item.CheckCommand = SelectionOperations.SelectedEntryCommand;
                    }

                    AddressEntries = newList;
                }
                else
                {
                    // Throws ArgumentOutOfRangeException for any negative ID other than the three
                    // list constants.
                    var vm = GetCloudContactsViewModelById(SelectedAddressList.ID);

                    var token = _authorizationCts.Token;
                    await vm.LoadContacts(token);

                    // If a newer load cancelled this one, these results are dropped and
                    // AddressEntries is left to the newer load.
                    if (!token.IsCancellationRequested)
                    {
                        if (vm.Contacts != null)
                        {
                            // CheckCommand is set on the objects returned by Clone, not on the
                            // items in vm.Contacts.
                            newList.AddRange(vm.Contacts.Select(s => (CloudListEntry)s.Clone()));

                            foreach (var item in newList)
                            {
                                item.CheckCommand = SelectionOperations.SelectedEntryCommand;
                            }
                        }

                        AddressEntries = newList;
                    }
                }

                // Replacing the list resets SelectedEntriesCount to 0 for the newly loaded
                // entries.
                SelectionOperations.SelectedEntries = new List<AddressListEntry>();

                RefreshFilteredEntries();
            }

            IsLoadingEntries = false;

            // Raised in both modes, after IsLoadingEntries is cleared.
            CollectionsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Wraps each database row in an AddressListEntry; the sequence is lazy and is enumerated
        /// by AddRange.
        /// </summary>
        private IEnumerable<AddressListEntry> GetAddressListEntriesForList(List<AddressBookEntry> addressBookEntries)
        {
            return addressBookEntries.Select(s => new AddressListEntry()
            {
                ABEntry = s
            });
        }

        private CloudContactsViewModel GetCloudContactsViewModelById(int id)
        {
            switch(id)
            {
                case GOOGLE_LIST_ID:
                    return ManageVM.GoogleViewModel;
                case OUTLOOK_LIST_ID:
                    return ManageVM.OutlookViewModel;
                case APPLE_LIST_ID:
                    return ManageVM.AppleCloudViewModel;
            }

            throw new ArgumentOutOfRangeException(nameof(id));
        }

        /// <summary>
        /// Compares entries by RawData. Existing entries missing from the new list are removed and
        /// reported to DymoVM; new ones are added and reported, and matched entries stay as they
        /// are. Example: existing [A, B] and new [B, C] removes A, adds C and keeps B with its
        /// check state.
        /// </summary>
        private void AddOrRemoveAddressEntries(EnumerableCollection<AddressListEntry> newList)
        {
            if (SelectedAddressList.ID < 0 || AddressEntries == null)
            {
                return;
            }

            EnumerableCollection<AddressListEntry> list = new EnumerableCollection<AddressListEntry>();

            foreach (var item in AddressEntries)
            {
                if (!newList.Any(a => a.RawData == item.RawData))
                {
                    list.Add(item);
                }
            }

            foreach (var item in list)
            {
                AddressEntries.Remove(item);
            }

            if (list.Count > 0)
            {
                ManageVM.DymoVM.AddressEntryRemovedFromAdddressBook(list);
            }

            foreach (var item in newList)
            {
                if (!AddressEntries.Any(a => a.RawData == item.RawData))
                {
                    item.CheckCommand = SelectionOperations.SelectedEntryCommand;
                    AddressEntries.Add(item);

                    // On Unix the collection is re-sorted and replaced after each insertion;
                    // elsewhere new entries are appended at the end.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        AddressEntries = GetAddressEntriesSort(AddressEntries.ToList());
                    }
                    ManageVM.DymoVM.AddressEntryAddedToAdddressBook(item);
                }
            }
        }

        /// <summary>
        /// Only changes to ValidateUSAddress or BarcodePosition refresh the IMB availability
        /// properties.
        /// </summary>
        protected override void OnLabelObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ITextObject.ValidateUSAddress) && e.PropertyName != nameof(ITextObject.BarcodePosition))
            {
                return;
            }

            OnPropertyChanged(nameof(CanApplyIMB));
            OnPropertyChanged(nameof(CanApplyIMBToggle));
        }

        /// <summary>
        /// Updates the data table and the SelectAll flag inside one transaction, so a checkbox
        /// change is a single undo step.
        /// </summary>
        public void SelectionEntryChanged()
        {
            using (UndoService.CreateTransaction())
            {
                SyncWithDataService();
                SetSelectAllValue();
            }
        }

        private void OnAddressBookMappedColumnsChanged(object sender, EventArgs e)
        {
            var senderAddressObj = sender as TextObject;
            // A null AddressBookMappedColumns makes the lifted comparison false, so correction is
            // disabled; it is enabled only for a non-null collection with zero items.
            this.IsFixAddressEnabled = senderAddressObj.AddressBookMappedColumns?.Count < 1;
        }

        /// <summary>
        /// Order matters: the selection changes, then the table syncs, then listeners are told.
        /// </summary>
        private void SelectAllEntries()
        {
            SelectionOperations.SelectAllEntries();
            SelectionEntryChanged();
            CollectionsHaveChanged?.Invoke(this, null);
        }

        private void UnselectAllEntries()
        {
            SelectionOperations.UnselectAllEntries();
            SelectionEntryChanged();
            CollectionsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// The flag is raised only for the duration of the call, and finally clears it even if
        /// selection throws.
        /// </summary>
        private void SelectAllEntriesWithoutNotify()
        {
            _suppressCollectionsHaveChanged = true;

            try
            {
                SelectAllEntries();
            }
            finally
            {
                _suppressCollectionsHaveChanged = false;
            }
        }

        private void UnselectAllEntriesWithoutNotify()
        {
            _suppressCollectionsHaveChanged = true;

            try
            {
                UnselectAllEntries();
            }
            finally
            {
                _suppressCollectionsHaveChanged = false;
            }
        }

        /// <summary>
        /// Resyncs the table only under the same condition that makes AddOrRemoveAddressEntries
        /// return early: a cloud list or no entries yet.
        /// </summary>
        private void FixSelection()
        {
            if (SelectedAddressList.ID < 0 || AddressEntries == null)
            {
                SelectionEntryChanged();
            }
        }
        
        /// <summary>
        /// Maps checked entries into this object's "AddressBook_" column. With none checked, the
        /// first address book column is removed, unless the table came from an opened file. With
        /// some checked, the column and rows are ensured, sorted RawData is written one entry per
        /// row, empty rows are dropped, CurrentRow is clamped, and the table is republished.
        /// </summary>
        private void SyncWithDataService()
        {
            // The exact-type comparison does not count subclasses of AddressObject.
            var currentAddressObject = LabelObjectService.CurrentLabelObjects.Any(a => a.GetType() == typeof(AddressObject));
            if (currentAddressObject == false && DataService?.CurrentDataTable?.IsFromAddressBook != true)
            {
                return;
            }

            if (LabelObject == null)
            {
                return;
            }

            string column = "AddressBook_" + LabelObject.Name;
            
            if (SelectedEntriesCount == 0 && DataService.CurrentDataTable != null && !DataService.CurrentDataTable.IsFromOpenFile)
            {
                // remove column
                DataColumn myColumn = DataService.CurrentDataTable.GetFirstAddressBookColumn();
                if (myColumn != null)
                {
                    DataService.CurrentDataTable.Columns.Remove(myColumn);
                    FindAndSetTextOnMyLabelObject("AddressBook_" + LabelObject.Name, myColumn);
                }
            }
            else if (SelectedEntriesCount > 0)
            {
                if (DataService.CurrentDataTable == null)
                {
                    DataService.CurrentDataTable = new DataTable();
                }

                // Clearing IsFromOpenFile lets a later empty selection remove the column, which
                // the check above skips for opened-file tables.
                if (DataService.CurrentDataTable.IsFromAddressBook && DataService.CurrentDataTable.IsFromOpenFile)
                {
                    DataService.CurrentDataTable.IsFromOpenFile = false;
                }

                // An existing address book column is reused even when it belongs to another
                // object; in that case the label text update below is skipped.
                DataColumn myColumn = DataService.CurrentDataTable.GetFirstAddressBookColumn();
                if (myColumn == null)
                {
                    // add column
                    DataService.CurrentDataTable.Columns.Add(new DataColumn(column));
                }
                else
                {
                    column = myColumn.ColumnName;
                }

                // Appends rows until there are at least SelectedEntriesCount rows and keeps any
                // extra rows. Example: 3 checked and 1 row adds 2 rows.
                for (int i = 0; i < SelectedEntriesCount; i++)
                {
                    if (DataService.CurrentDataTable.Rows.Count < i + 1)
                    {
                        DataService.CurrentDataTable.Rows.Add(DataService.CurrentDataTable.NewRow());
                    }
                }

                // Address book tables are cut to exactly the selection size. Example: 5 rows and 2
                // checked calls RemoveRange(2, 3), leaving rows 0 and 1.
                if (DataService.CurrentDataTable.IsFromAddressBook)
                {
                    if (DataService.CurrentDataTable.Rows.Count > SelectedEntriesCount)
                    {
                        int countToRemove = DataService.CurrentDataTable.Rows.Count - SelectedEntriesCount;
                        var items = DataService.CurrentDataTable.Rows.ToList();
                        items.RemoveRange(SelectedEntriesCount, countToRemove);
                        DataService.CurrentDataTable.SetRowsCollection(new EnumerableCollection<DataRow>(items));
                        
                    }
                    else
                    {
                        while (SelectedEntriesCount > DataService.CurrentDataTable.Rows.Count)
                        {
                            DataService.CurrentDataTable.Rows.Add(DataService.CurrentDataTable.NewRow());
                        }
                    }
                }

                // Row order follows the RawData sort, not the order in which entries were checked.
                List<AddressListEntry> selectedEntriesSorted = SelectionOperations.SelectedEntries.OrderBy(x => x.RawData).ToList();

                for (int i = 0; i < SelectedEntriesCount; i++)
                {
                    // Trailing carriage returns, line feeds, tabs and spaces are stripped before
                    // storing.
                    DataService.CurrentDataTable.Rows[i][column] = selectedEntriesSorted[i].RawData.TrimEnd(new[] { '\r', '\n', '\t', ' ' });

                    // The label text is updated only for the row currently displayed, and only
                    // when the column is this object's own.
                    if (DataService.CurrentRow == i && column == ("AddressBook_" + LabelObject.Name))
                    {
                        LabelObject.FormattedText.SetString(DataService.CurrentDataTable.Rows[i][column], null);
                    }
                }

                // Rows beyond the selection get an empty value here; CleanupDataMapping then
                // removes rows that are entirely empty.
                for (int i = SelectedEntriesCount; i < DataService.CurrentDataTable.Rows.Count; i++)
                {
                    DataService.CurrentDataTable.Rows[i][column] = string.Empty;
                }
            }

            CleanupDataMapping();

            // Clamps CurrentRow into the valid range. Example: CurrentRow 4 with 3 rows becomes 2;
            // with no table, Min gives -1 and Max makes it 0.
            DataService.CurrentRow = Math.Max(0, Math.Min(DataService.CurrentRow, (DataService.CurrentDataTable?.Rows.Count ?? 0) - 1));

            // by changing the table, the gridtable gets recreated. By consequence, the AddressBookMappedColumns is recreated again. So we have to do this in advance
            EventService.GetEvent<DataTableChangedEvent>().Unsubscribe(CurrentTableChangedTicket);
            EventService.GetEvent<DataTableChangedEvent>().Publish(DataService.CurrentDataTable);
            // A new ticket restores handling of table changes published elsewhere.
            CurrentTableChangedTicket = EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnCurrentTableHasChanged);
        }

        /// <summary>
        /// If the removed column is this object's own, its text is cleared. Otherwise the label
        /// object named by the column is found and its text cleared; if there is no match, nothing
        /// happens.
        /// </summary>
        private void FindAndSetTextOnMyLabelObject(string columnName, DataColumn column)
        {
            if (column.ColumnName == columnName)
            {
                LabelObject.FormattedText.SetString(string.Empty, null);
                return;
            }

            var labelObjects = LabelService?.CurrentLabel?.LayoutManager?.LabelObjects;
            var addressableObjectThatHasRemainingColumn = labelObjects?.FirstOrDefault(a => column.ColumnName == "AddressBook_" + a.Name);

            ((AddressObject)addressableObjectThatHasRemainingColumn)?.FormattedText.SetString(string.Empty, null);
        }

        /// <summary>
        /// Removes rows that are entirely empty. The index advances only when a row is kept,
        /// because RemoveAt shifts later rows down. Example: [X, empty, empty, Y] removes at index
        /// 1 twice, leaving [X, Y].
        /// </summary>
        private void CleanupDataMapping()
        {
            if (DataService.CurrentDataTable == null)
                return;

            int currentRow = 0;
            //remove empty data
            while (currentRow < DataService.CurrentDataTable.Rows.Count)
            {
                if (DataService.CurrentDataTable.Rows[currentRow].IsEmpty())
                {
                    DataService.CurrentDataTable.Rows.RemoveAt(currentRow);
                }
                else
                {
                    currentRow++;
                }
            }
        }

        /// <summary>
        /// Renames the matching list in place; ListsHaveChanged is raised even when no list
        /// matches.
        /// </summary>
        private void DymoVM_ListNameChanged(object sender, AddressList e)
        {
            AddressList searchFor = AddressLists.FirstOrDefault(a => a.ID == e.ID);
            if (searchFor != null)
            {
                searchFor.Name = e.Name;
            }

            ListsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// If the removed list was selected and a local list remains, index 0 is chosen, which is
        /// always local because local lists come first. If only cloud entries remain, a default
        /// local list is requested.
        /// </summary>
        private async void DymoVM_ListRemoved(object sender, AddressList e)
        {
            AddressList searchFor = AddressLists.FirstOrDefault(a => a.ID == e.ID);
            AddressLists.Remove(searchFor);

            if (SelectedAddressList?.ID == e.ID && AddressLists.Count > _externalListCount)
            {
                SelectedAddressList = AddressLists[0];
            }

            if (AddressLists.Count == _externalListCount)
            {
                await ManageVM.DymoVM.AddDefaultList();
            }

            ListsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Inserts before the cloud entries so local lists stay first. Example: 2 local and 2 cloud
        /// lists (count 4) inserts at index 2. When this is the first local list, DymoVM's selected
        /// list becomes the selection here.
        /// </summary>
        private void DymoVM_ListAdded(object sender, AddressList e)
        {
            AddressLists.Insert(AddressLists.Count - _externalListCount, e);

            if (AddressLists.Count == _externalListCount + 1)
            {
                SelectedAddressList = ManageVM.DymoVM.SelectedAddressList;
            }

            ListsHaveChanged?.Invoke(this, null);

            if (AddressEntries == null)
            {
                AddressEntries = new EnumerableCollection<AddressListEntry>();
            }
        }

        /// <summary>
        /// Only entries for the displayed list are added, as newly built AddressListEntry and
        /// AddressBookEntry objects, then re-sorted by uppercase RawData.
        /// </summary>
        private void DymoVM_EntryAdded(object sender, AddressListEntry e)
        {
            if (e.ABEntry.ListID == SelectedAddressList?.ID)
            {
                AddressListEntry entryCopy = new AddressListEntry()
                {
                    ABEntry = new AddressBookEntry()
                    {
                        ListID = e.ABEntry.ListID,
                        Address = e.ABEntry.Address,
                        FirstName = e.ABEntry.FirstName,
                        LastName = e.ABEntry.LastName,
                        ID = e.ABEntry.ID
                    },
                    RawData = e.RawData,
                    CheckCommand = SelectionOperations.SelectedEntryCommand
                };
                AddressEntries.Add(entryCopy);
                AddressEntries = GetAddressEntriesSort(AddressEntries.ToList());
            }

            RefreshFilteredEntries();
            CollectionsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Entries are matched by ABEntry.ID and removed from both the displayed entries and the
        /// selection; the table is resynced only if the selection actually changed.
        /// </summary>
        private void DymoVM_EntriesDeleted(object sender, IEnumerable<AddressListEntry> entries)
        {
            bool valueRemovedFromSelectionOperations = false;
            foreach (var item in entries)
            {
                if (item.ABEntry.ListID == SelectedAddressList?.ID)
                {
                    var searchFor = AddressEntries.FirstOrDefault(a => a.ABEntry.ID == item.ABEntry.ID);
                    if (searchFor != null)
                    {
                        AddressEntries.Remove(searchFor);
                    }

                    var selectedEntry = SelectionOperations?.SelectedEntries.FirstOrDefault(a => a.ABEntry.ID == item.ABEntry.ID);
                    if (selectedEntry != null)
                    {
                        SelectionOperations?.SelectedEntries.Remove(selectedEntry);
                        valueRemovedFromSelectionOperations = true;
                    }
                }
            }

            RefreshFilteredEntries();

            FixSelection();

            if (valueRemovedFromSelectionOperations)
            {
                SyncWithDataService();
            }

            CollectionsHaveChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Updates RawData on the entry with the same ABEntry.ID, then re-sorts, since the edit can
        /// change its position.
        /// </summary>
        private void OnEntryEdited(AddressListEntry entry)
        {
            var searchFor = AddressEntries.FirstOrDefault(a => a.ABEntry.ID == entry.ABEntry.ID);
            if (searchFor != null)
            {
                searchFor.RawData = entry.RawData;
                AddressEntries = GetAddressEntriesSort(AddressEntries.ToList());
            }

            RefreshFilteredEntries();
        }

        /// <summary>
        /// Reloads in merge mode only when the change concerns the displayed list.
        /// </summary>
        private async void OnAddressEntryChangedFromAddressObjectControl(int listID)
        {
            if (listID == SelectedAddressList.ID)
            {
                await LoadEntriesAsync(true);
            }
        }

        /// <summary>
        /// Sorts by uppercase RawData so case is ignored, for example "bob" before "Carl", and
        /// returns a new collection, so the AddressEntries setter raises a change.
        /// </summary>
        private EnumerableCollection<AddressListEntry> GetAddressEntriesSort(List<AddressListEntry> entries)
        {
            EnumerableCollection<AddressListEntry> list = new EnumerableCollection<AddressListEntry>();
            foreach (var item in entries.OrderBy(o => o.RawData.ToUpper()))
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Callback given to SelectionContactActions in the constructor; it runs on each check
        /// toggle and resyncs the table.
        /// </summary>
        private void OnSelectedEntry(AddressListEntry entry)
        {
            SelectionEntryChanged();
        }

        /// <summary>
        /// When we are editing an existing textobject ==> check if the text object is from an addressbook labelobject and we have mapped to the datatable. If so, enable the input controls.
        /// If the textobject we are currently editing is a labelobject and we are setting the datatable, it can be that we create a new labelobject. We should disable the entries then.
        /// </summary>
        /// <param name="labelObjects"></param>
        private void OnCurrentLabelObjectsChanged(EnumerableCollection<ILabelObject> labelObjects)
        {
            // Only the first label object is checked. Example: a table with only "AddressBook_A"
            // and a selected object named "B" leaves this false; a table with no address book
            // column makes it true.
            IsMappedAddressObjectSelected = false;
            if (labelObjects.Count > 0)
            {
                if (DataService.CurrentDataTable == null || DataService.CurrentDataTable.Columns.Count < 1 || DataService.CurrentDataTable.HasAddressBookColumn() == false || DataService.CurrentDataTable.HasMyAddressBookColumn("AddressBook_" + labelObjects[0].Name))
                {
                    IsMappedAddressObjectSelected = true;
                }
            }
        }


        /// <summary>
        /// Datatable is available. this can also be setting a new datatable or set it to null
        /// </summary>
        private void OnCurrentTableHasChanged(DataTable table)
        {
            // Clearing the table while entries are checked unselects them: on Unix through
            // UnselectAllEntries, elsewhere through the WithoutNotify variant.
            if (table == null && SelectedEntriesCount > 0)
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    UnselectAllEntries();
                }
                else
                {
                    UnselectAllEntriesWithoutNotify();
                }
            }

            // A cleared table also resets the search filter and select-all.
            if (table == null && !string.IsNullOrEmpty(SearchText))
            {
                SearchText = string.Empty;
                SelectAll = false;
            }
        }
    }
}
