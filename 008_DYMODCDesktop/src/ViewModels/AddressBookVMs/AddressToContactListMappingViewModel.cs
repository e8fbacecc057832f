/*
 * Shows every address list with a three-state check that tells whether the current contact row
 * belongs to it, and toggles that membership when a list is selected. Setting
 * CurrentContactRowData, and finishing a toggle, reloads the lists. A version counter ensures that
 * only the most recently started load assigns AddressLists, and each assignment raises
 * OnAdressListChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Factories;

namespace DYMO.DCDesktop.ViewModels.AddressBookVMs
{
    public class AddressToContactListMappingViewModel : BaseViewModelWithServices
    {
        private DelegateCommand<int> _selectedCommand;
        private string _currentContactRowData;
        private EnumerableCollection<CheckableAddressList> _addressLists;
        /// <summary>
        /// Incremented at the start of each load so that earlier, slower loads can tell they are
        /// stale.
        /// </summary>
        private int _loadVersion;
        public event EventHandler OnAdressListChanged;

        public ICommand SelectedCommand => _selectedCommand ?? (_selectedCommand = new DelegateCommand<int>(OnSelect));

        /// <summary>
        /// Selecting a list toggles membership. Existing entries for this contact are deleted;
        /// otherwise one new entry is created and inserted. Both branches publish the same event
        /// with the list id, and the checks are then reloaded.
        /// </summary>
        private async void OnSelect(int listId)
        {
            // Selection is ignored when there is no contact row or the list id is negative.
            if (string.IsNullOrEmpty(CurrentContactRowData) || listId < 0)
                return;

            var entriesFromAddressObject = await AddressBookDB.Instance.FindInList(listId, CurrentContactRowData);

            if (entriesFromAddressObject.Any())
            {
                await AddressBookDB.Instance.DeleteEntries(entriesFromAddressObject);
                EventService.GetEvent<AddressBookDB.AddressEntriesFromAddressObjectAddedEvent>().Publish(listId);
            }
            else
            {
                AddressListEntry entryToAdd = AddressListEntryFactory.Create(CurrentContactRowData, listId);
                await AddressBookDB.Instance.InsertEntry(entryToAdd.ABEntry);
                EventService.GetEvent<AddressBookDB.AddressEntriesFromAddressObjectAddedEvent>().Publish(listId);
            }

            await LoadAddressListsAsync();
        }

        public string CurrentContactRowData
        {
            get { return _currentContactRowData; }
            set
            {
                _currentContactRowData = value;
                OnPropertyChanged(nameof(CurrentContactRowData));
                // Every assignment starts a reload, even when the value does not change.
                LoadAddressLists();
            }
        }

        public EnumerableCollection<CheckableAddressList> AddressLists
        {
            get { return _addressLists; }
            private set
            {
                _addressLists = value;
                OnPropertyChanged(nameof(AddressLists));
                // Raised with null event args after the property notification.
                OnAdressListChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// A fire-and-forget wrapper, so the property setter can start a load without awaiting it.
        /// </summary>
        private async void LoadAddressLists()
        {
            await LoadAddressListsAsync();
        }

        private async Task LoadAddressListsAsync()
        {
            // If the setter starts load 1 and then load 2, and load 1 finishes later, load 1 sees
            // version 1 against a counter of 2 and throws its result away.
            int version = ++_loadVersion;
            var addressLists = await AddressBookDB.Instance.GetLists();
            var checkedLists = await FillIsExists(addressLists);
            if (version != _loadVersion)
                return;
            AddressLists = new EnumerableCollection<CheckableAddressList>(checkedLists);
        }

        private async Task<IEnumerable<CheckableAddressList>> FillIsExists(IEnumerable<AddressList> addressLists)
        {
            List<CheckableAddressList> checkableAddressLists = new List<CheckableAddressList>();
            foreach (AddressList addressList in addressLists)
            {
                CheckableAddressList checkableAddressList = new CheckableAddressList(addressList);
                // With no contact, each check is null (undetermined). Otherwise the code awaits
                // one IsExists query per list, in turn.
                checkableAddressList.Checked = string.IsNullOrWhiteSpace(_currentContactRowData) ? null : (bool?)
                    (await AddressBookDB.Instance.IsExists(checkableAddressList.AddressList, _currentContactRowData));
                checkableAddressLists.Add(checkableAddressList);
            }

            return checkableAddressLists;
        }
    }
}
