/*
 * Loads cloud contacts through the injected helper, sorts them by a chosen name order, and keeps a
 * searchable, checkable selection in step with a select-all flag. LoadContacts gets an access
 * token, then the contacts, drops those with neither name nor address, sorts and stores them,
 * resets the selection, and marks the list loaded so later calls return at once. Changing
 * SearchText or SelectedOrder rebuilds the filtered list inside SelectionOperations. Checking an
 * entry or toggling SelectAll goes through SelectedContactsChanged, which recomputes the flag and
 * raises ContactsCollectionChanged.
 */
using System.Collections.ObjectModel;
using DYMO.AddressBook;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.Models;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels;

public class CloudContactsViewModel : BaseContactsViewModel
{
    #region Private Fields

    /// <summary>
    /// Set only after a load that got a token; once true, LoadContacts returns without fetching
    /// again.
    /// </summary>
    private bool _isInitialized;
    private readonly IContactsHelper _helper;
    private bool _isLoading;

    private bool _selectAll;
    private string _searchText;
    private EnumerableCollection<CloudListEntry> _contacts;
    private ObservableCollection<OrderByAddressModel> _orderByList;
    private OrderByAddressModel _selectedOrder;

    #endregion

    #region Public Properties

    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    public bool SelectAll
    {
        get => _selectAll;
        set
        {
            _selectAll = value;
            OnPropertyChanged(nameof(SelectAll));
            // True checks and false unchecks entries through SelectionOperations, then
            // SelectedContactsChanged recomputes _selectAll from the filtered entries, so the flag
            // may not stay as set.
            if (value)
            {
                SelectAllContacts();
            }
            else
            {
                UnselectAllContacts();
            }
        }
    }

    public string SearchText
    {
        get => _searchText;
        set
        {
            _searchText = value;
            OnPropertyChanged(nameof(SearchText));
            // Filters first, so SetSelectAll and SelectAllContacts below act on the new filtered
            // list.
            RefreshFilteredContacts();

            // An empty search recomputes the flag from the refreshed list; a non-empty search
            // keeps the earlier flag, and if it was on, the new matches get checked too.
            if (string.IsNullOrWhiteSpace(_searchText))
            {
                SetSelectAll();
            }

            if (_selectAll)
            {
                SelectAllContacts();
            }
        }
    }

    public EnumerableCollection<CloudListEntry> Contacts
    {
        get => _contacts;
        set
        {
            _contacts = value;
            OnPropertyChanged(nameof(Contacts));
        }
    }

    public int ContactsCount => Contacts?.Count ?? 0;

    public event EventHandler ContactsCollectionChanged;
    /// <summary>
    /// Zero while SelectionOperations holds no selected list.
    /// </summary>
    public int SelectedCount => SelectionOperations.SelectedEntries?.Count ?? 0;

    public ObservableCollection<OrderByAddressModel> OrderByList
    {
        get => _orderByList;
        set => SetField(ref _orderByList, value, nameof(OrderByList));
    }

    public OrderByAddressModel SelectedOrder
    {
        get => _selectedOrder;
        set
        {
            // OrderContactsBy runs on every set, even when the value is unchanged; before contacts
            // load it only raises ContactsCollectionChanged.
            SetField(ref _selectedOrder, value, nameof(SelectedOrder));
            OrderContactsBy();
        }
    }

    #endregion

    #region Public Methods

    public CloudContactsViewModel(IContactsHelper helper)
    {
        _helper = helper;

        // Initialize sets SelectedOrder while Contacts is still null, so no sort happens here.
        Initialize();
    }

    public override async Task LoadContacts(CancellationToken token)
    {
        if (_isInitialized)
        {
            return;
        }

        IsLoading = true;
        try
        {
            // A null or empty token skips the load without setting _isInitialized, so the next
            // call tries again.
            var accessToken = await _helper.GetAccessToken(token);
            if (!string.IsNullOrEmpty(accessToken))
            {
                var contacts = await _helper.GetContacts(accessToken);
                var newContacts = new EnumerableCollection<CloudListEntry>();
                foreach (var contact in contacts)
                {
                    // A contact is kept if it has either a full name or a mailing address.
                    if (string.IsNullOrWhiteSpace(contact.FullName) && string.IsNullOrWhiteSpace(contact.DefaultMailingAddress.Value))
                    {
                        continue;
                    }

                    var entry = new CloudListEntry(contact)
                    {
                        CheckCommand = SelectionOperations.SelectedEntryCommand,
                    };

                    newContacts.Add(entry);
                }

                // Sorting by RawData (full name, then address) first matters because LINQ OrderBy
                // is stable: two contacts with the same first name keep this order after
                // OrderContactsBy re-sorts them.
                Contacts = new EnumerableCollection<CloudListEntry>(newContacts.OrderBy(o => o.RawData));
                OrderContactsBy();

                // Each successful load starts with nothing selected.
                SelectionOperations.SelectedEntries = new List<AddressListEntry>();

                RefreshFilteredContacts();
                ContactsCollectionChanged?.Invoke(this, EventArgs.Empty);

                _isInitialized = true;
            }
        }
        catch (Exception e)
        {
            // A cancelled or failed load leaves the list unloaded, so a later call retries it.
            DYMOLog.Error(e);
        }
        finally
        {
            IsLoading = false;
        }
        // Raised on every call that passes the guard, whether the load succeeded or not.
        OnPropertyChanged(nameof(ContactsCount));
    }

    public void RaiseSelectedCountProperty()
    {
        OnPropertyChanged(nameof(SelectedCount));
    }

    #endregion

    #region Protected Methods

    protected override string GetAddressFromEnrty(AddressListEntry entry)
    {
        return entry.ABEntry.Address;
    }

    /// <summary>
    /// Edits the entry in place and completes at once; for example RawData "Name\r\nOld St"
    /// corrected to "New St" becomes "Name\r\nNew St".
    /// </summary>
    protected override Task UpdateEntryAsync(AddressListEntry entry, string correctedAddress)
    {
        entry.ABEntry.Address = correctedAddress;
        // RawData keeps its first line, the full name the constructor wrote.
        entry.RawData = string.Format("{0}\r\n{1}", entry.RawData.Split("\r\n")[0], entry.ABEntry.Address);

        return Task.CompletedTask;
    }

    #endregion

    #region Private Methods

    private void Initialize()
    {
        var orderByAddresses = new ObservableCollection<OrderByAddressModel>
        {
            new(ManageContactsLoc.FirstNameASC, EOrderAddress.FirstNameAsc),
            new(ManageContactsLoc.FirstNameDESC, EOrderAddress.FirstNameDesc),
            new(ManageContactsLoc.LastNameASC, EOrderAddress.LastNameAsc),
            new(ManageContactsLoc.LastNameDESC, EOrderAddress.LastNameDesc),
        };

        OrderByList = orderByAddresses;
        // Starts with the first option, first name ascending.
        SelectedOrder = OrderByList.FirstOrDefault();
    }

    private void SelectAllContacts()
    {
        SelectionOperations.SelectAllEntries();
        SelectedContactsChanged();
    }

    private void UnselectAllContacts()
    {
        SelectionOperations.UnselectAllEntries();
        SelectedContactsChanged();
    }

    public void SelectedContactsChanged()
    {
        OnPropertyChanged(nameof(SelectedCount));
        FixAddressesCommand.RaiseCanExecuteChanged();

        if (Contacts != null)
        {
            SetSelectAll();

            OnPropertyChanged(nameof(SelectAll));
        }

        ContactsCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void SetSelectAll()
    {
        // Writes the field directly so the SelectAll setter's check and uncheck work is not
        // triggered. All is true on an empty filtered list, so the SelectedCount test keeps the
        // flag off when nothing is selected.
        _selectAll = SelectionOperations.FilteredEntries.All(x => x.IsChecked) && SelectedCount > 0;
        OnPropertyChanged(nameof(SelectAll));
    }

    private void RefreshFilteredContacts()
    {
        // Passes null while contacts have not been loaded.
        SelectionOperations.UpdateFilteredList(_searchText, Contacts?.Cast<AddressListEntry>().ToList());
    }

    protected override void OnSelectedEntry(AddressListEntry entry)
    {
        SelectedContactsChanged();
    }

    private void OrderContactsBy()
    {
        // Null before the first load, in which case only the event below fires.
        var sortedContacts = Contacts?.ToList();
        if (sortedContacts != null)
        {
            switch (SelectedOrder.OrderBy)
            {
                case EOrderAddress.FirstNameAsc:
                    sortedContacts = Contacts.OrderBy(e => e.FirstNameData).ToList();
                    break;
                case EOrderAddress.LastNameAsc:
                    sortedContacts = Contacts.OrderBy(e => e.LastNameData).ToList();
                    break;
                case EOrderAddress.FirstNameDesc:
                    sortedContacts = Contacts.OrderByDescending(e => e.FirstNameData).ToList();
                    break;
                case EOrderAddress.LastNameDesc:
                    sortedContacts = Contacts.OrderByDescending(e => e.LastNameData).ToList();
                    break;
            }

            // Replaces the collection instead of reordering it, then re-filters so the filtered
            // view follows the new order.
            Contacts = new EnumerableCollection<CloudListEntry>(sortedContacts);
            RefreshFilteredContacts();
        }

        // Raised with a null sender, while the other raises in this class pass this.
        ContactsCollectionChanged?.Invoke(default, EventArgs.Empty);
    }
    #endregion
}
