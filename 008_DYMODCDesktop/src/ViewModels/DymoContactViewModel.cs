/*
 * Manages the user's contact lists and their entries on top of AddressBookDB, and imports contacts
 * from .abx XML files or spreadsheet data. Lists holds the stored lists followed by six option
 * rows with negative IDs; selecting an option row runs a command instead of loading entries.
 * Entries for the selected list sit in Entries, which is rebuilt and re-sorted after each change,
 * while checking and filtering go through the inherited SelectionOperations. Spreadsheet imports
 * take one of two paths chosen by EnableOldDesign: the inherited formatted-text template, or the
 * field-to-column map in _selectedMappings. Database writes come before the in-memory update and
 * the events, and the constructor subscribes to the entry-edited event that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using AddressParser;
using DYMO.AddressBook;
using DYMO.AddressBook.Models;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.UtilityExtensions;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Services.Interfaces;
using DYMO.DCDesktop.Services.Static;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("DYMOContacts", "DYMOContacts")]
    public class DymoContactViewModel : ImportFromDataFileViewModel, IDisposable
    {
        /// <summary>
        /// Negative IDs mark option rows in Lists. The insert position Lists.Count(c =&gt; c.ID
        /// &gt; 0), used wherever a list is added, relies on real lists having positive IDs and
        /// sitting ahead of these rows.
        /// </summary>
        public const int IMPORT_FROM_EXCEL_ID = -3;
        public const int SEPARATOR_ITEM = -6;

        /// <summary>
        /// Subscription token for AddressListEntryEditedEvent. Null means not subscribed, so
        /// SubscribeToEvents and UnSubscribeToEvents each act at most once per state change.
        /// </summary>
        private object _entryEditedTicket;

        // Options for the list field
        private const int ADD_LIST_ID = -1;
        private const int IMPORT_LIST_ID = -2;
        private const int IMPORT_FROM_EXCEL_NEWLIST_ID = -4;
        private const int IMPORT_FROM_EXCEL_CURRENTLIST_ID = -5;
        /// <summary>
        /// Matches the six option rows that Initialize appends. Lists.Count above this value
        /// therefore means at least one real list is present, which is the test ResetListSelection
        /// and OnConfirmDeleteList use.
        /// </summary>
        public int STATIC_OPTIONS_COUNT = 6; // This ID must be changed when a new option is add, it refers to the number of static options in the listbox combo

        // importing
        private int _importSelectedListID;
        /// <summary>
        /// _importSelectedListID is set whenever a real list is selected, so choosing an option row
        /// keeps the last real list as the import target. _importToNewList makes the next import
        /// create a list first and retarget to it.
        /// </summary>
        private bool _importToNewList;

        // selectedAll
        private bool _selectAll;

        // entries
        private ObservableCollection<AddressList> _lists;
        private AddressList _selectedAddressList;
        private string _searchText;

        // Order by
        private ObservableCollection<OrderByAddressModel> _orderByAddresses;
        private OrderByAddressModel _selectedOrder;

        private ObservableCollection<AddressListEntry> _entries;
        private int _selectedCount;
        private bool _isAddingEntry;
        private bool _isDeletingEntry;
        private bool _isDeletingList;
        private bool _isEditingListName;
        private string _editableListName;
        private bool _isImportingIntoContactList;
        private bool _hasListNamingError;

        /// <summary>
        /// Shared parser that turns free-text addresses into entries in the old design, in
        /// old-design spreadsheet imports, and for the AddressData of .abx files.
        /// </summary>
        private AddressParser.AddressParser _parser = new AddressParser.AddressParser();

        private string _newEntryAddress = string.Empty;
        private DelegateCommand _addListCommand;
        private DelegateCommand _editListCommand;
        private DelegateCommand _deleteListCommand;
        private DelegateCommand _newEntryCommand;
        private DelegateCommand _deleteEntryCommand;
        private DelegateCommand _submitNewEntryCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _confirmDeleteEntryCommand;
        private DelegateCommand _confirmDeleteListCommand;
        private DelegateCommand _importListCommand;
        private DelegateCommand _confirmEditListCommand;
        private DelegateCommand _cancelImportCommand;
        private DelegateCommand _importCommand;
        private DelegateCommand<ClearMappingParameter> _clearMappingCommand;

        /// <summary>
        /// Each event below is raised after its database call has completed, carrying the list or
        /// entries affected.
        /// </summary>
        public event EventHandler<AddressList>? ListNameChanged;

        public event EventHandler<AddressList>? ListAdded;

        public event EventHandler<AddressList>? ListRemoved;

        public event EventHandler<AddressListEntry>? EntryAdded;

        public event EventHandler<IEnumerable<AddressListEntry>>? EntriesDeleted;

        public string NewEntryAddress
        {
            get => _newEntryAddress;
            set
            {
                if (_newEntryAddress == value)
                {
                    return;
                }

                _newEntryAddress = value;
                OnPropertyChanged();
                // In the old design CanSubmitEntry reads NewEntryAddress, so the submit command's
                // state is re-evaluated on every change.
                _submitNewEntryCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// There is no equality check, so assigning the current value runs select-all or
        /// unselect-all again. ResetSelectAll writes _selectAll directly to update the checkbox
        /// without these side effects.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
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

        public ObservableCollection<AddressList> Lists
        {
            get => _lists;
            set
            {
                _lists = value;
                OnPropertyChanged();
            }
        }

        public AddressList SelectedAddressList
        {
            get => _selectedAddressList;
            set
            {
                _selectedAddressList = value;
                OnPropertyChanged();

                // Each list change starts unfiltered. SearchText's SetField makes this a no-op
                // when the search is already empty.
                SearchText = string.Empty;

                if (value == null)
                {
                    return;
                }

                // Option rows behave as menu items: choosing one runs its command, and the
                // selected item stays that option row until the command or ResetListSelection
                // changes it.
                switch (value.ID)
                {
                    case ADD_LIST_ID:
                        AddListCommand.Execute(null);
                        break;

                    case IMPORT_LIST_ID:
                        ImportListCommand.Execute(null);
                        break;

                    case IMPORT_FROM_EXCEL_CURRENTLIST_ID:
                        // The import goes into _importSelectedListID, which the default case below
                        // last set from a real list.
                        _importToNewList = false;
                        ImportFromExcelCommand.Execute(null);
                        break;

                    case IMPORT_FROM_EXCEL_NEWLIST_ID:
                        // Consumed and cleared by the import, which creates the new list first;
                        // cancelling the import, or importing to the selected list, clears it too.
                        _importToNewList = true;
                        ImportFromExcelCommand.Execute(null);
                        break;

                    // The separator row and the spreadsheet heading row do nothing when chosen.
                    case SEPARATOR_ITEM:
                        break;

                    case IMPORT_FROM_EXCEL_ID:
                        break;

                    default:
                        // UpdateListItems is async void, so entries load after this setter
                        // returns.
                        UpdateListItems();
                        _importSelectedListID = value.ID;
                        break;
                }
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // SetField returns false when the text is unchanged, which skips the refilter and
                // notifications.
                if (!SetField(ref _searchText, value))
                {
                    return;
                }

                RefreshFilteredEntries();

                // A cleared search shows every entry, so the select-all checkbox is recomputed
                // against the full set.
                if (String.IsNullOrWhiteSpace(_searchText))
                {
                    ResetSelectAll();
                }

                // With select-all on, entries that the new filter makes visible are checked as
                // well.
                if (_selectAll)
                {
                    SelectAllEntries();
                }
                OnPropertyChanged(nameof(SelectedCount));
            }
        }

        public ObservableCollection<OrderByAddressModel> OrderByAddresses
        {
            get => _orderByAddresses;
            set => SetField(ref _orderByAddresses, value);
        }

        public OrderByAddressModel SelectedOrder
        {
            get => _selectedOrder;
            set
            {
                // Compares by OrderBy, so assigning a different model with the same order does
                // nothing. The first assignment from null always proceeds, because null?.OrderBy
                // is a null value that never equals an enum value.
                if (_selectedOrder?.OrderBy == value?.OrderBy)
                {
                    return;
                }

                SetField(ref _selectedOrder, value);
                // Sorts first, then refilters against the new order, then notifies the view.
                OrderEntriesBy();
                RefreshFilteredEntries();
                InvokeCollectionsChanged();
            }
        }

        public ObservableCollection<AddressListEntry> Entries
        {
            get => _entries;
            set
            {
                _entries = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed, so every path that changes Entries raises EntriesCount itself.
        /// </summary>
        public int EntriesCount => Entries == null ? 0 : Entries.Count;

        public int SelectedCount
        {
            get => _selectedCount;
            set
            {
                _selectedCount = value;
                OnPropertyChanged();
            }
        }

        public bool IsAddingEntry
        {
            get => _isAddingEntry;
            set
            {
                _isAddingEntry = value;
                OnPropertyChanged();
            }
        }

        private AddressListEntry _newEntry = null;
        /// <summary>
        /// Form-backed entry used by the new design's add flow; CancelCommand sets it back to null.
        /// </summary>
        public AddressListEntry NewEntry
        {
            get
            {
                return _newEntry;
            }
            set
            {
                _newEntry = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeletingEntry
        {
            get => _isDeletingEntry;
            set
            {
                _isDeletingEntry = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeletingList
        {
            get => _isDeletingList;
            set
            {
                _isDeletingList = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditingListName
        {
            get => _isEditingListName;
            set
            {
                _isEditingListName = value;
                OnPropertyChanged();
            }
        }

        public string EditableListName
        {
            get => _editableListName;
            set
            {
                // reset HasListNamingError status
                if (_editableListName != value)
                {
                    if (HasListNamingError)
                    {
                        HasListNamingError = false;
                    }
                }
                _editableListName = value;
                OnPropertyChanged();
            }
        }

        public bool IsImportingIntoContactList
        {
            get => _isImportingIntoContactList;
            set
            {
                _isImportingIntoContactList = value;
                OnPropertyChanged();
            }
        }

        public bool HasListNamingError
        {
            get => _hasListNamingError;
            set
            {
                _hasListNamingError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Address built from the current mappings for row CurrentIndex of the imported table. It
        /// is re-raised whenever a mapping changes.
        /// </summary>
        public string AddressTextPreview
        {
            get => GetAddressTextFromMappings(CurrentIndex);
        }

        public ObservableCollection<MappableColumnItem> MappableColumns => _mappableColumns;

        /// <summary>
        /// Keys include fields whose mapping was set to null, because SetMapping stores null rather
        /// than removing the key. Only OnClearMapping and HandleImportedDataTable remove keys.
        /// </summary>
        public IReadOnlyCollection<EAddressBookField> MappedFields => _selectedMappings.Keys;

        /// <summary>
        /// Column items are reused by index across imports (see HandleImportedDataTable), so
        /// mappings keep pointing at the same objects while their Text changes.
        /// </summary>
        public ObservableCollection<MappableColumnItem> _mappableColumns =
            new ObservableCollection<MappableColumnItem>();

        /// <summary>
        /// Field-to-column map for the new design. A value may be null, so readers check both that
        /// the key exists and that its value is non-null.
        /// </summary>
        private Dictionary<EAddressBookField, MappableColumnItem> _selectedMappings =
            new Dictionary<EAddressBookField, MappableColumnItem>();

        /// <summary>
        /// Field chosen for the move-to-address action; a non-null value is all
        /// CanMoveFieldToAddress requires.
        /// </summary>
        private EAddressBookField? _selectedMappedField;

        public EAddressBookField? SelectedMappedField
        {
            get => _selectedMappedField;
            set
            {
                _selectedMappedField = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each Selected…Mapping property reads and writes one key of _selectedMappings. SetMapping
        /// takes the calling property's name to raise its change notification.
        /// </summary>
        public MappableColumnItem SelectedFirstNameMapping
        {
            get => GetMapping(EAddressBookField.FirstName);
            set => SetMapping(EAddressBookField.FirstName, value);
        }

        public MappableColumnItem SelectedLastNameMapping
        {
            get => GetMapping(EAddressBookField.LastName);
            set => SetMapping(EAddressBookField.LastName, value);
        }

        public MappableColumnItem SelectedCompanyMapping
        {
            get => GetMapping(EAddressBookField.Company);
            set => SetMapping(EAddressBookField.Company, value);
        }

        public MappableColumnItem SelectedAddress1Mapping
        {
            get => GetMapping(EAddressBookField.Address1);
            set => SetMapping(EAddressBookField.Address1, value);
        }

        public MappableColumnItem SelectedAddress2Mapping
        {
            get => GetMapping(EAddressBookField.Address2);
            set => SetMapping(EAddressBookField.Address2, value);
        }

        public MappableColumnItem SelectedAddress3Mapping
        {
            get => GetMapping(EAddressBookField.Address3);
            set => SetMapping(EAddressBookField.Address3, value);
        }

        public MappableColumnItem SelectedCityMapping
        {
            get => GetMapping(EAddressBookField.City);
            set => SetMapping(EAddressBookField.City, value);
        }

        public MappableColumnItem SelectedStateMapping
        {
            get => GetMapping(EAddressBookField.State);
            set => SetMapping(EAddressBookField.State, value);
        }

        public MappableColumnItem SelectedZipMapping
        {
            get => GetMapping(EAddressBookField.Zip);
            set => SetMapping(EAddressBookField.Zip, value);
        }

        public MappableColumnItem SelectedCountryMapping
        {
            get => GetMapping(EAddressBookField.Country);
            set => SetMapping(EAddressBookField.Country, value);
        }

        public MappableColumnItem SelectedEmailMapping
        {
            get => GetMapping(EAddressBookField.Email);
            set => SetMapping(EAddressBookField.Email, value);
        }

        public MappableColumnItem? SelectedPhoneMapping
        {
            // Same lookup as GetMapping: a missing key yields null.
            get => _selectedMappings.TryGetValue(EAddressBookField.Phone, out MappableColumnItem outValue) ? outValue : null;
            set => SetMapping(EAddressBookField.Phone, value);
        }

        public ICommand AddListCommand => _addListCommand ??= new DelegateCommand(OnAddList);

        private async void OnAddList()
        {
            // The generated name is made unique before the list is written to the database.
            AddressList newList = new() { Name = GetUniqueListName(ManageContactsLoc.MyContacts) };
            await AddressBookDB.Instance.InsertList(newList);

            // The count is taken before inserting. With three real lists, for example, the new
            // list goes to index 3, just ahead of the separator row.
            Lists.Insert(Lists.Count(c => c.ID > 0), newList);
            // Selecting the list runs the setter's default case, which reloads its entries from
            // the database and makes it the import target.
            SelectedAddressList = newList;
            // Clears the previous list's rows at once; the reload started above refills Entries
            // when it completes.
            Entries?.Clear();

            // Opens rename mode pre-filled with the generated name.
            EditListCommand.Execute(null);
            ListAdded?.Invoke(this, newList);
            InvokeCollectionsChanged();
        }

        /// <summary>
        /// Returns listName when Lists is null, which is the case before Initialize finishes
        /// loading.
        /// </summary>
        private string GetUniqueListName(string listName)
        {
            if (Lists == null) return listName;

            // Matching is a case-sensitive substring test, so a list named "Old Work" counts
            // toward "Work". With lists Work and Work1, count is 2 and the result is Work2. Each
            // further pass appends to the previous candidate: with lists Work and Work2, the
            // candidate Work2 is taken and the next one is Work23.
            int count = Lists.Count(f => f.Name.Contains(listName));
            while (Lists.Any(f => f.Name.Contains(listName)))
            {
                listName = $"{listName}{count}";
                count++;
            }

            return listName;
        }

        public ICommand EditListCommand => _editListCommand ??= new DelegateCommand(OnEditList, CanEditList);

        private void OnEditList()
        {
            // Copies the current name into the editor; OnConfirmEditList validates and saves it.
            EditableListName = SelectedAddressList.Name;
            IsEditingListName = true;
        }

        private bool CanEditList()
        {
            return SelectedAddressList != null;
        }

        public ICommand DeleteListCommand => _deleteListCommand ??= new DelegateCommand(OnDeleteList, CanDeleteList);

        private void OnDeleteList()
        {
            // Leaves rename mode and only enters the confirm state. ConfirmDeleteListCommand
            // deletes, and CancelCommand backs out.
            IsEditingListName = false;
            HasListNamingError = false;
            IsDeletingList = true;
        }

        private bool CanDeleteList()
        {
            return SelectedAddressList != null;
        }

        public ICommand NewEntryCommand => _newEntryCommand ??= new DelegateCommand(OnNewEntry, CanNewEntry);

        private void OnNewEntry()
        {
            // The blank entry takes its list ID from SelectedAddressList at this moment.
            NewEntry = AddressListEntryFactory.Create(SelectedAddressList.ID, string.Empty, null, null, null, null, null, null, null, null, null, null, null, null);
            IsAddingEntry = true;
        }

        private bool CanNewEntry()
        {
            return true;
        }

        public ICommand DeleteEntryCommand => _deleteEntryCommand ??= new DelegateCommand(OnDeleteEntry, CanDeleteEntry);

        private void OnDeleteEntry()
        {
            // Only raises the confirmation prompt; ConfirmDeleteEntryCommand performs the delete
            // on the currently selected entries.
            IsDeletingEntry = true;
        }

        private bool CanDeleteEntry()
        {
            return SelectedCount > 0;
        }

        public ICommand SubmitNewEntryCommand => _submitNewEntryCommand ??= new DelegateCommand(OnSubmitEntry, CanSubmitEntry);

        private async void OnSubmitEntry()
        {
            // The old design parses one free-text address. The new design saves the fields filled
            // into NewEntry.
            if (EnableOldDesign)
            {
                if (string.IsNullOrEmpty(NewEntryAddress))
                {
                    return;
                }

                AddressListEntry newEntry = AddressListEntryFactory.Create(_parser, NewEntryAddress, SelectedAddressList.ID);

                await AddressBookDB.Instance.InsertEntry(newEntry.ABEntry);
                newEntry.CheckCommand = SelectionOperations.SelectedEntryCommand;
                Entries.Add(newEntry);
                // Rebuilding from the ABEntry objects gives every row a fresh wrapper. EntryAdded
                // still receives the wrapper created here.
                Entries = GetListEntriesCollection(Entries.Select(s => s.ABEntry));
                OrderEntriesBy();
                // Clears NewEntryAddress and closes the add prompt. It is safe to run here because
                // the local newEntry is used afterwards.
                CancelCommand.Execute(null);
                EntryAdded?.Invoke(this, newEntry);
                RefreshFilteredEntries();
                InvokeCollectionsChanged();
                OnPropertyChanged(nameof(EntriesCount));
                ResetSelectAll();
            }
            else
            {
                if (NewEntry == null || !NewEntry.HasValues)
                {
                    return;
                }
                // Commits the form's edits into NewEntry before its ABEntry is written.
                NewEntry.DoneEditingCommand.Execute(null);
                await AddressBookDB.Instance.InsertEntry(NewEntry.ABEntry);
                NewEntry.CheckCommand = SelectionOperations.SelectedEntryCommand;
                Entries.Add(NewEntry);
                Entries = GetListEntriesCollection(Entries.Select(s => s.ABEntry));
                OrderEntriesBy();
                EntryAdded?.Invoke(this, NewEntry);
                RefreshFilteredEntries();
                InvokeCollectionsChanged();
                OnPropertyChanged(nameof(EntriesCount));
                ResetSelectAll();
                // Runs last because OnCancel sets NewEntry to null, while every step above reads
                // it.
                CancelCommand.Execute(null);
            }
        }

        private bool CanSubmitEntry()
        {
            // Mirrors the early returns in OnSubmitEntry, so the command is disabled exactly when
            // a submit would do nothing.
            if (EnableOldDesign)
                return SelectedAddressList != null && !string.IsNullOrEmpty(NewEntryAddress);
            else
                return SelectedAddressList != null && NewEntry != null && NewEntry.HasValues;
        }

        public ICommand CancelCommand => _cancelCommand ??= new DelegateCommand(OnCancel);

        private void OnCancel()
        {
            // Closes every add and delete prompt and clears both new-entry inputs. Rename state is
            // left alone; Cleanup and OnDeleteList reset it.
            IsAddingEntry = false;
            NewEntry = null;
            NewEntryAddress = string.Empty;
            IsDeletingEntry = false;
            IsDeletingList = false;
        }

        public ICommand ConfirmDeleteEntryCommand => _confirmDeleteEntryCommand ??= new DelegateCommand(OnConfirmDeleteEntry);

        private async void OnConfirmDeleteEntry()
        {
            // Deletes from the database first, then removes the same selected entries from the
            // in-memory collection.
            await AddressBookDB.Instance.DeleteEntries(SelectionOperations.SelectedEntries.Select(s => s.ABEntry));

            foreach (AddressListEntry listEntry in SelectionOperations.SelectedEntries)
            {
                Entries.Remove(listEntry);
            }
            RefreshFilteredEntries();
            // Recounts the selection and runs CancelCommand, which closes the delete prompt.
            FireChangesOnEntries();
            // Passes the SelectedEntries collection as it stands after the removal loop; it is not
            // cleared here.
            EntriesDeleted?.Invoke(this, SelectionOperations.SelectedEntries);
            InvokeCollectionsChanged();
        }

        public ICommand ConfirmDeleteListCommand => _confirmDeleteListCommand ??= new DelegateCommand(OnConfirmDeleteList);

        private async void OnConfirmDeleteList()
        {
            // Deletes the list's entries before the list itself.
            await AddressBookDB.Instance.DeleteAllEntriesForList(SelectedAddressList);
            await AddressBookDB.Instance.DeleteList(SelectedAddressList);

            // Captured before the selection changes, so ListRemoved receives the removed list.
            AddressList objToFire = SelectedAddressList;
            Lists.Remove(objToFire);
            // More than six rows left means a real list remains. The first row is a real list
            // because real lists precede the option rows, and selecting it loads its entries.
            if (Lists.Count > STATIC_OPTIONS_COUNT)
            {
                SelectedAddressList = Lists.FirstOrDefault();
                EditableListName = SelectedAddressList.Name;
                IsEditingListName = false;
                HasListNamingError = false;
            }
            else
            {
                SelectedAddressList = null;
                // No real list remains, so there is nothing to load and the rows are cleared
                // directly.
                Entries.Clear();
            }
            FireChangesOnEntries();
            ListRemoved?.Invoke(this, objToFire);
        }

        public ICommand ImportListCommand => _importListCommand ??= new DelegateCommand(OnImportList);

        private async void OnImportList()
        {
            IWaitCursor waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            waitCursor.ShowWaitCursor();
            // An empty or null result means the dialog was cancelled.
            string file = await UserInteractionService.BrowseForOpenFile(".abx", new[] { "abx" }, "(.abx)");
            if (!string.IsNullOrEmpty(file))
            {
                await ReadAndImportABXFile(file);
            }
            else
            {
                await Task.Delay(50);
                // Runs after a 50 ms delay and moves the selection off the import option row, back
                // to the first real list or to null.
                ResetListSelection();
            }
            // Reached on both branches; ReadAndImportABXFile catches its own exceptions.
            waitCursor.HiedeWaitCursor();
        }

        public ICommand ConfirmEditListCommand => _confirmEditListCommand ??= new DelegateCommand(OnConfirmEditList);

        private async void OnConfirmEditList()
        {
            //check for naming errors
            AddressList foundList = Lists.FirstOrDefault(f => string.Equals(f.Name, EditableListName, StringComparison.CurrentCultureIgnoreCase));
            // The case-insensitive match runs over every row in Lists, option rows included.
            // Renaming "Home" to "HOME" finds the same ID and passes. A name equal to another list
            // or an option row's text fails, and an empty name matches the separator row's empty
            // Name.
            if (foundList != null && foundList.ID != SelectedAddressList.ID)
            {
                // The error is flagged only in rename mode. Otherwise the method returns with the
                // state unchanged.
                if (IsEditingListName)
                {
                    HasListNamingError = true;
                }
                return;
            }
            HasListNamingError = false;

            if (IsEditingListName && !string.IsNullOrEmpty(EditableListName))
            {
                // The in-memory name changes first, then the database row is updated, then
                // listeners are told.
                SelectedAddressList.Name = EditableListName;
                await AddressBookDB.Instance.UpdateList(SelectedAddressList);
                ListNameChanged?.Invoke(this, SelectedAddressList);
            }

            IsEditingListName = false;
        }

        public override bool CanMoveFieldToAddress()
        {
            // The old design defers to the inherited check; the new design only needs a picked
            // field.
            if (EnableOldDesign)
                return base.CanMoveFieldToAddress();
            else
                return SelectedMappedField != null;
        }

        protected override void OnMoveFieldToAddress()
        {
            if (EnableOldDesign)
            {
                base.OnMoveFieldToAddress();
                return;
            }
            // Assumes SelectedMappedField is set; CanMoveFieldToAddress only checks that it is not
            // null. A field whose mapping was cleared moves nothing.
            MappableColumnItem column = _selectedMappings[SelectedMappedField.Value];
            if (column == null) return;
            // column.Index is a position in ImportedDataTable.Columns. The column's name is
            // published for listeners of AddressDataMappingAddedEvent.
            DataColumn dataColumn = ImportedDataTable.Columns[column.Index];
            EventService.GetEvent<AddressDataMappingAddedEvent>().Publish(dataColumn.ColumnName);
        }

        public ICommand CancelImportCommand => _cancelImportCommand ??= new DelegateCommand(OnCancelImport);

        private void OnCancelImport()
        {
            // Also moves the selection off the spreadsheet option row and drops all mappings.
            // Clearing _importToNewList keeps a later import from creating a list.
            ResetPropertiesControls();
            ResetListSelection();
            _selectedMappings.Clear();
            _importToNewList = false;
        }

        public ICommand ImportCommand => _importCommand ??= new DelegateCommand(OnImport, CanImport);

        private bool CanImport()
        {
            if (EnableOldDesign)
                return FormattedText != null && !string.IsNullOrWhiteSpace(FormattedText.ToString());
            else
                return _selectedMappings.Any(s => s.Value != null);
        }

        private async void OnImport()
        {
            await ImportAddressesToList();
            // IsImportingExcel is cleared only after the import has finished.
            IsImportingExcel = false;
            ResetPropertiesControls();
        }

        private async Task ImportAddressesToList()
        {
            // Stays true for the duration of the import.
            IsImportingIntoContactList = true;
            if (EnableOldDesign)
            {
                // Works on a clone, so per-row updates never change the template shown to the
                // user. A failed cast ends the import here.
                DYMOFormattedText formattedTextImport = FormattedText.Clone() as DYMOFormattedText;
                if (formattedTextImport == null)
                {
                    return;
                }

                var newAddresses = new List<string>();
                var dataMappingTextSpansPerLabel = formattedTextImport.AllTextSpans.OfType<DataMappingTextSpan>().ToList();
                // For each row, the clone's data-mapping spans take that row's values, then the
                // whole text is read. For example, with 10 rows of which 2 render blank, 8
                // addresses are passed on.
                for (int i = 0; i < ImportedDataTable.Rows.Count; i++)
                {
                    // update the formattedText for this row using the row index
                    foreach (var dataMappingTextSpan in dataMappingTextSpansPerLabel)
                    {
                        dataMappingTextSpan.UpdateText(ImportedDataTable, i);
                    }

                    string newAddressText = formattedTextImport.ToString();
                    if (!string.IsNullOrWhiteSpace(newAddressText))
                    {
                        newAddresses.Add(newAddressText);
                    }
                }
                await InsertImportedAddressesAsync(newAddresses);
            }
            else
            {
                // The new list is created first so that _importSelectedListID points at it. The
                // flag is then cleared, so only one list is created per import.
                if (_importToNewList)
                {
                    AddressList newList = new() { Name = GetUniqueListName(ManageContactsLoc.MyContacts) };
                    await AddressBookDB.Instance.InsertList(newList);

                    Lists.Insert(Lists.Count(c => c.ID > 0), newList);
                    ListAdded?.Invoke(this, newList);

                    Entries?.Clear();
                    // The previous list's rows and selection no longer apply to the new target.
                    SelectionOperations.SelectedEntries?.Clear();

                    _importSelectedListID = newList.ID;
                    _importToNewList = false;
                }

                var newEntries = new List<AddressListEntry>();
                // Every row yields an entry, even when all its mapped cells are empty; unlike the
                // old design, no rows are skipped.
                for (int n = 0; n < ImportedDataTable.Rows.Count; n++)
                {
                    // create entries from mapped columns
                    var newEntry = AddressListEntryFactory.Create(
                        _importSelectedListID,
                        GetAddressTextFromMappings(n),
                        GetMappedFieldValueForRow(EAddressBookField.FirstName, n),
                        GetMappedFieldValueForRow(EAddressBookField.LastName, n),
                        GetMappedFieldValueForRow(EAddressBookField.Company, n),
                        GetMappedFieldValueForRow(EAddressBookField.Address1, n),
                        GetMappedFieldValueForRow(EAddressBookField.Address2, n),
                        GetMappedFieldValueForRow(EAddressBookField.Address3, n),
                        GetMappedFieldValueForRow(EAddressBookField.City, n),
                        GetMappedFieldValueForRow(EAddressBookField.State, n),
                        GetMappedFieldValueForRow(EAddressBookField.Zip, n),
                        GetMappedFieldValueForRow(EAddressBookField.Country, n),
                        GetMappedFieldValueForRow(EAddressBookField.Email, n),
                        GetMappedFieldValueForRow(EAddressBookField.Phone, n));

                    // Routes each row's checkbox to the shared selection handling.
                    newEntry.CheckCommand = SelectionOperations.SelectedEntryCommand;
                    newEntries.Add(newEntry);
                }

                // All rows are written in one batch call.
                await AddressBookDB.Instance.InsertEntries(newEntries.Select(e => e.ABEntry));

                // Requires Entries to be non-null; the imported rows are appended and then sorted.
                Entries = new ObservableCollection<AddressListEntry>(Entries.Concat(newEntries));
                OrderEntriesBy();
                InvokeCollectionsChanged();
                OnPropertyChanged(nameof(EntriesCount));
                ResetSelectAll();
                // Reselecting runs the setter's default case, which reloads the list from the
                // database (replacing the rows built above) and keeps it as the import target.
                SelectedAddressList = Lists.FirstOrDefault(l => l.ID == _importSelectedListID);
            }
            IsImportingIntoContactList = false;
        }

        public ICommand ClearMappingCommand =>
            _clearMappingCommand ??= new DelegateCommand<ClearMappingParameter>(OnClearMapping);

        private void OnClearMapping(ClearMappingParameter prm)
        {
            // Removing the key makes GetMapping return null. prm.PropertyName names the matching
            // Selected…Mapping property, so its binding refreshes.
            _selectedMappings.Remove(prm.Field);
            OnMultiPropertyChanged(prm.PropertyName, nameof(MappedFields), nameof(AddressTextPreview));
            // Asks the command manager to requery CanExecute states, since CanImport depends on
            // the mappings.
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
        }

        public DymoContactViewModel()
        {
            // Initialize is async void, so the constructor returns before the stored lists arrive.
            // Lists stays null until then.
            Initialize();
            SubscribeToEvents();
        }

        protected void SubscribeToEvents()
        {
            if (_entryEditedTicket == null)
            {
                // The guard keeps a second call from adding a second subscription.
                _entryEditedTicket = EventService.GetEvent<AddressListEntryEditedEvent>().Subscribe(OnEntryEdited);
            }
        }
        protected void UnSubscribeToEvents()
        {
            if (_entryEditedTicket != null)
            {
                // The token is cleared so the subscription can be made again later.
                EventService.GetEvent<AddressListEntryEditedEvent>().Unsubscribe(_entryEditedTicket);
                _entryEditedTicket = null;
            }
        }

        private MappableColumnItem GetMapping(EAddressBookField field)
        {
            // Returns null both when the field has no key and when it is mapped to null.
            return _selectedMappings.TryGetValue(field, out MappableColumnItem outValue) ? outValue : null;
        }

        private void SetMapping(EAddressBookField field, MappableColumnItem value, [CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills the name of the calling property, such as
            // SelectedCityMapping.
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));

            // A null value is stored under the key rather than removing it.
            _selectedMappings[field] = value;
            OnPropertyChanged(propertyName);
            OnMultiPropertyChanged(nameof(MappedFields), nameof(AddressTextPreview));

            // Requires ImportCommand to have been read already, because _importCommand is created
            // lazily there.
            _importCommand.RaiseCanExecuteChanged();
        }

        private async void Initialize()
        {
            // Stored lists come first; the six option rows follow in this fixed order.
            ObservableCollection<AddressList> lists = new ObservableCollection<AddressList>(await AddressBookDB.Instance.GetLists());
            lists.Add(new AddressList
            {
                ID = SEPARATOR_ITEM,
                Name = string.Empty
            });
            lists.Add(new AddressList
            {
                ID = ADD_LIST_ID,
                Name = ManageContactsLoc.CreateNewList
            });
            lists.Add(new AddressList
            {
                ID = IMPORT_FROM_EXCEL_ID,
                Name = ManageContactsLoc.ImportFromSpreadsheet
            });
            // The two import sub-options are prefixed with a tab character.
            lists.Add(new AddressList
            {
                ID = IMPORT_FROM_EXCEL_NEWLIST_ID,
                Name = "\t" + ManageContactsLoc.ImportToCreateNewList
            });
            lists.Add(new AddressList
            {
                ID = IMPORT_FROM_EXCEL_CURRENTLIST_ID,
                Name = "\t" + ManageContactsLoc.ImportToSelectedList
            });
            lists.Add(new AddressList
            {
                ID = IMPORT_LIST_ID,
                Name = ManageContactsLoc.ImportFromDLS
            });

            Lists = lists;

            // Selects the first stored list, which starts loading its entries, or null when there
            // are none.
            ResetListSelection();

            // order by addresses
            ObservableCollection<OrderByAddressModel> addresses = new ObservableCollection<OrderByAddressModel>
            {
                new OrderByAddressModel(ManageContactsLoc.FirstNameASC, EOrderAddress.FirstNameASC),
                new OrderByAddressModel(ManageContactsLoc.FirstNameDESC, EOrderAddress.FirstNameDESC),
                new OrderByAddressModel(ManageContactsLoc.LastNameASC, EOrderAddress.LastNameASC),
                new OrderByAddressModel(ManageContactsLoc.LastNameDESC, EOrderAddress.LastNameDESC)
            };

            OrderByAddresses = addresses;
            // Set last. The setter sorts Entries, which is still null here unless the load above
            // has already completed.
            SelectedOrder = OrderByAddresses.FirstOrDefault();
        }

        private async void UpdateListItems()
        {
            // Loads entries for SelectedAddressList as it is after the await completes.
            Entries = GetListEntriesCollection(await AddressBookDB.Instance.GetEntriesForList(SelectedAddressList));

            OrderEntriesBy();
            // clear entries
            SelectionOperations.SelectedEntries = new List<AddressListEntry>();
            RefreshFilteredEntries();
            SelectedEntriesChanged();

            OnPropertyChanged(nameof(EntriesCount));
            InvokeCollectionsChanged();
        }

        private ObservableCollection<AddressListEntry> GetListEntriesCollection(IEnumerable<AddressBookEntry> entries)
        {
            // Each record gets a new wrapper, while the AddressBookEntry objects themselves are
            // shared.
            return new ObservableCollection<AddressListEntry>(entries.Select(e => new AddressListEntry
            {
                ABEntry = e,
                CheckCommand = SelectionOperations.SelectedEntryCommand
            }));
        }

        private void FireChangesOnEntries()
        {
            SelectedEntriesChanged();
            // Closes any open add or delete prompt and clears the new-entry inputs.
            CancelCommand.Execute(null);
            OnPropertyChanged(nameof(EntriesCount));
        }

        public void SelectedEntriesChanged()
        {
            ResetSelectAll();
            // A null selection counts as 0. Delete is enabled only when this is above 0.
            SelectedCount = SelectionOperations.SelectedEntries?.Count() ?? 0;
            (DeleteEntryCommand as DelegateCommand).RaiseCanExecuteChanged();
            FixAddressesCommand.RaiseCanExecuteChanged();
        }

        private void ResetSelectAll()
        {
            if (Entries == null)
            {
                return;
            }

            // Example: 3 filtered entries, all checked, with 3 selected gives true. An empty
            // filter makes All true, but 0 selected gives false.
            _selectAll = SelectionOperations.FilteredEntries.All(x => x.IsChecked) && SelectionOperations.SelectedEntries.Count > 0;

            OnPropertyChanged(nameof(SelectAll));
        }

        private void SelectAllEntries()
        {
            // After changing the selection, the rows are re-sorted and the view is notified.
            SelectionOperations.SelectAllEntries();
            SelectedEntriesChanged();
            OrderEntriesBy();
            InvokeCollectionsChanged();
        }

        private void UnselectAllEntries()
        {
            SelectionOperations.UnselectAllEntries();
            SelectedEntriesChanged();
            OrderEntriesBy();
            InvokeCollectionsChanged();
        }

        private async Task ReadAndImportABXFile(string file)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A load or parse failure of the whole file reaches the outer catch.
                doc.Load(file);

                List<AddressListEntry> addList = new List<AddressListEntry>();
                foreach (XmlElement node in doc.SelectNodes("/AddressBook/AddressEntry"))
                {
                    try
                    {
                        // SelectSingleNode returns null for a missing element, and reading
                        // InnerText then throws. The inner catch logs it and skips only that
                        // entry.
                        XmlNode ffirName = node.SelectSingleNode("Name/FirstName");
                        XmlNode flastName = node.SelectSingleNode("Name/LastName");
                        XmlNode faddressData = node.SelectSingleNode("AddressData");
                        var x = new AddressListEntry
                        {
                            ABEntry = new AddressBookEntry
                            {
                                FirstName = ffirName.InnerText,
                                LastName = flastName.InnerText,
                                Address = faddressData.InnerText,
                                RawData = faddressData.InnerText
                            }
                        };
                        AddressParser.AddressParseResult parsedAddress = _parser.ParseAddress(faddressData.InnerText);
                        if (parsedAddress != null && !string.IsNullOrEmpty(parsedAddress.PreData))
                        {
                            // Strips the text the parser reports before the address, once, from the
                            // display address; RawData keeps the full original.
                            x.ABEntry.Address = x.ABEntry.Address.Remove(x.ABEntry.Address.IndexOf(parsedAddress.PreData, StringComparison.Ordinal), parsedAddress.PreData.Length);
                        }
                        x.RawData = faddressData.InnerText;

                        addList.Add(x);
                    }
                    catch (Exception e)
                    {
                        DYMOLog.Error(e);
                    }
                }
                // The list is named after the file name without its extension, made unique. It is
                // created even when no entry parsed.
                AddressList newList = new AddressList { Name = GetUniqueListName(Path.GetFileNameWithoutExtension(file)) };
                await AddressBookDB.Instance.InsertList(newList);
                foreach (var x in addList)
                {
                    // Entries are written one at a time under the new list's ID.
                    x.ABEntry.ListID = newList.ID;
                    await AddressBookDB.Instance.InsertEntry(x.ABEntry);
                }

                // Inserted before the option rows, like other new lists.
                Lists.Insert(Lists.Count(c => c.ID > 0), newList);
                // Selecting the new list reloads its entries from the database.
                SelectedAddressList = newList;
                ListAdded?.Invoke(this, newList);
            }
            catch (Exception e)
            {
                DYMOLog.Error(e);
                // Moves the selection off the import option row after a failure.
                ResetListSelection();
            }
        }

        /// <summary>
        /// Ignores the edited entry itself. It rewraps and re-sorts all rows so a changed name
        /// moves the entry to its sorted place.
        /// </summary>
        private void OnEntryEdited(AddressListEntry entry)
        {
            Entries = GetListEntriesCollection(Entries.Select(s => s.ABEntry));
            OrderEntriesBy();
        }

        private void RefreshFilteredEntries()
        {
            // Filters a copy of Entries by the current search text; a null Entries is passed as
            // null.
            SelectionOperations.UpdateFilteredList(_searchText, Entries?.ToList());
        }

        protected override void OnSelectedEntry(AddressListEntry entry)
        {
            // Row check changes from the inherited selection handling update counts and command
            // states here.
            SelectedEntriesChanged();
        }

        private void OrderEntriesBy()
        {
            if (Entries == null)
                return;

            IOrderedEnumerable<AddressListEntry> d;

            switch (SelectedOrder.OrderBy)
            {
                case EOrderAddress.FirstNameASC:
                    // Entries without the name field sort by RawData instead. Strings compare with
                    // the default culture-sensitive comparer.
                    d = Entries.OrderBy(e => e.FirstNameData ?? e.RawData);
                    break;

                case EOrderAddress.LastNameASC:
                    d = Entries.OrderBy(e => e.LastNameData ?? e.RawData);
                    break;

                case EOrderAddress.FirstNameDESC:
                    d = Entries.OrderByDescending(e => e.FirstNameData ?? e.RawData);
                    break;

                case EOrderAddress.LastNameDESC:
                    d = Entries.OrderByDescending(e => e.LastNameData ?? e.RawData);
                    break;

                default:
                    // Every value listed in OrderByAddresses is handled above.
                    throw new ArgumentException($"Unknown EOrderAddress value: {SelectedOrder.OrderBy}");
            }
            // Each sort replaces Entries with a new collection and raises its change notification.
            Entries = new ObservableCollection<AddressListEntry>(d);
        }

        private string GetAddressTextFromMappings(int index)
        {
            // Row index into ImportedDataTable; unmapped fields pass null. Phone is passed before
            // Email here.
            return AddressHelpers.GenerateAddressText(
                    GetValueForMappedField(EAddressBookField.FirstName, index),
                    GetValueForMappedField(EAddressBookField.LastName, index),
                    GetValueForMappedField(EAddressBookField.Company, index),
                    GetValueForMappedField(EAddressBookField.Address1, index),
                    GetValueForMappedField(EAddressBookField.Address2, index),
                    GetValueForMappedField(EAddressBookField.Address3, index),
                    GetValueForMappedField(EAddressBookField.City, index),
                    GetValueForMappedField(EAddressBookField.State, index),
                    GetValueForMappedField(EAddressBookField.Zip, index),
                    GetValueForMappedField(EAddressBookField.Country, index),
                    GetValueForMappedField(EAddressBookField.Phone, index),
                    GetValueForMappedField(EAddressBookField.Email, index));
        }

        private string GetValueForMappedField(EAddressBookField field, int index)
        {
            if (_selectedMappings.ContainsKey(field) && _selectedMappings[field] != null)
            {
                DataRow row = ImportedDataTable.Rows[index];
                int colIndex = _selectedMappings[field].Index;

                // Returns the cell at the mapped column for the given row.
                return row[colIndex];
            }
            return null;
        }

        private async Task InsertImportedAddressesAsync(List<string> newAddresses)
        {
            // Runs while ImportAddressesToList has already set this flag, and clears it at the
            // end.
            IsImportingIntoContactList = true;
            // Same new-list step as the mapping path: create the list, retarget to it, and clear
            // the flag.
            if (_importToNewList)
            {
                AddressList newList = new() { Name = GetUniqueListName(ManageContactsLoc.MyContacts) };
                await AddressBookDB.Instance.InsertList(newList);

                Lists.Insert(Lists.Count(c => c.ID > 0), newList);
                ListAdded?.Invoke(this, newList);

                Entries?.Clear();
                SelectionOperations.SelectedEntries?.Clear();

                _importSelectedListID = newList.ID;
                _importToNewList = false;
            }

            foreach (string address in newAddresses)
            {
                // Blank addresses are skipped; each remaining one is parsed and written
                // individually.
                if (!string.IsNullOrEmpty(address))
                {
                    AddressListEntry newEntry = AddressListEntryFactory.Create(_parser, address, _importSelectedListID);

                    await AddressBookDB.Instance.InsertEntry(newEntry.ABEntry);
                    newEntry.CheckCommand = SelectionOperations.SelectedEntryCommand;
                    Entries.Add(newEntry);
                }
            }
            // Rebuilds wrappers for all rows, old and new, before sorting.
            Entries = GetListEntriesCollection(Entries?.Select(s => s.ABEntry)?.ToList());
            OrderEntriesBy();
            InvokeCollectionsChanged();
            OnPropertyChanged(nameof(EntriesCount));
            ResetSelectAll();
            // Reselecting reloads from the database and keeps the import target.
            SelectedAddressList = Lists.FirstOrDefault(l => l.ID == _importSelectedListID);
            IsImportingIntoContactList = false;
        }

        public async Task AddDefaultList()
        {
            try
            {
                // This name is not passed through GetUniqueListName.
                AddressList newList = new() { Name = ManageContactsLoc.MyContacts };
                await AddressBookDB.Instance.InsertList(newList);

                Lists.Insert(Lists.Count(c => c.ID > 0), newList);
                // Selecting the list starts loading its entries and makes it the import target.
                SelectedAddressList = newList;
                Entries?.Clear();
                SelectionOperations.SelectedEntries?.Clear();

                ListAdded?.Invoke(this, newList);
                InvokeCollectionsChanged();
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown to the caller.
                DYMOLog.Error(e);
            }
        }

        public void Cleanup()
        {
            // Resets rename and prompt state, then cancels any row still in edit mode.
            HasListNamingError = false;
            IsEditingListName = false;
            CancelCommand.Execute(null);

            foreach (var entry in Entries?.Where(e => e.IsEditing) ?? Enumerable.Empty<AddressListEntry>())
            {
                entry.CancelEditingCommand.Execute(null);
            }
        }

        protected override void HandleImportedDataTable()
        {
            if (EnableOldDesign)
            {
                base.HandleImportedDataTable();
                return;
            }

            // With no rows, the existing column items and mappings are left as they were.
            if (ImportedDataTable.Rows.Count == 0)
            {
                return;
            }

            // The first row supplies the labels when the file has no header row.
            DataRow dataRow = ImportedDataTable.Rows.First();

            for (int i = 0; i < ImportedDataTable.Columns.Count; i++)
            {
                string columnText = string.Empty;
                if (FirstRowAsHeaders)
                {
                    columnText = ImportedDataTable.Columns[i].ColumnName;
                }
                else
                {
                    columnText = dataRow[i];
                }

                // Items are reused by index, so existing mappings keep the same objects with
                // updated text. Example: 5 earlier columns and 3 now means items 0–2 are relabeled
                // and items 3–4 are removed below.
                if (MappableColumns.Count >= i + 1)
                {
                    MappableColumns[i].Text = columnText;
                }
                else
                {
                    MappableColumns.Add(new MappableColumnItem(i, columnText));
                }
            }
            // remove any columns-mappings that aren't used anymore
            if (MappableColumns.Count > ImportedDataTable.Columns.Count)
            {
                // Drops items beyond the new column count, and any mapping to a dropped item.
                while (MappableColumns.Count > ImportedDataTable.Columns.Count)
                {
                    MappableColumns.RemoveAt(MappableColumns.Count - 1);
                }
                // Drops mappings to removed items, such as a mapping to item 4 in that example.
                // ToList collects the keys first, so the dictionary is not modified while it is
                // being enumerated.
                foreach (var staleField in _selectedMappings.Where(m => m.Value != null && m.Value.Index >= ImportedDataTable.Columns.Count).Select(m => m.Key).ToList())
                {
                    _selectedMappings.Remove(staleField);
                }
                OnMultiPropertyChanged(nameof(MappedFields), nameof(AddressTextPreview));
                DYMOCommandManager.Instance.InvalidateRequerySuggested();
            }
        }

        protected override void SetAddressTextFromFormattedText()
        {
            base.SetAddressTextFromFormattedText();
            // The preview depends on the current address text, so it is re-raised after the
            // inherited update.
            OnPropertyChanged(nameof(AddressTextPreview));
        }

        public void AddressEntryAddedToAdddressBook(AddressListEntry entry)
        {
            // Requires Entries to be non-null. The rows are then rewrapped and re-sorted like a
            // local add.
            Entries.Add(entry);
            Entries = GetListEntriesCollection(Entries.Select(s => s.ABEntry));
            OrderEntriesBy();
        }

        public void AddressEntryRemovedFromAdddressBook(EnumerableCollection<AddressListEntry> entries)
        {
            // Removal matches by the collection's equality check on each entry. No refilter,
            // recount or notification runs here.
            foreach (AddressListEntry entry in entries)
            {
                Entries.Remove(entry);
            }
        }

        public override void ResetListSelection()
        {
            // The first item is a real list whenever the count exceeds the six option rows;
            // otherwise the selection is cleared.
            SelectedAddressList = Lists.Count > STATIC_OPTIONS_COUNT ? Lists.FirstOrDefault() : null;
        }

        private string GetMappedFieldValueForRow(EAddressBookField field, int rowIndex)
        {
            // make sure this entry has a value for the field
            if (!_selectedMappings.ContainsKey(field) || _selectedMappings[field] == null)
            {
                return null;
            }
            MappableColumnItem column = _selectedMappings[field];

            // column.Index selects the cell within the row.
            return ImportedDataTable.Rows[rowIndex][column.Index];
        }

        #region Dispose implementation
        /// <summary>
        /// Guards Dispose, so unsubscribing happens only once.
        /// </summary>
        private bool Disposed { get; set; }

        /// <summary>
        /// Dispose everything that this ViewModel controls/handles
        /// </summary>
        public void Dispose()
        {
            if (!Disposed)
            {
                Disposed = true;
                UnSubscribeToEvents();
            }
        }
        #endregion

        /// <summary>
        /// One source column of the imported table: Index is its position in
        /// ImportedDataTable.Columns and Text is the label shown for it. Both raise change
        /// notifications through SetField.
        /// </summary>
        public class MappableColumnItem : BasePropertyNotify
        {
            private int _index;
            private string _text;

            public int Index
            {
                get => _index;
                set => SetField(ref _index, value);
            }

            public string Text
            {
                get => _text;
                set => SetField(ref _text, value);
            }

            public MappableColumnItem(int index, string text)
            {
                Index = index;
                Text = text;
            }
        }
    }
}
