/*
 * Keeps the checked entries and the current search-filtered entries for a contact list. The entry
 * command adds or removes an entry according to its IsChecked value and then calls the owner's
 * callback. Select-all and unselect-all act only on FilteredEntries, which stays null until
 * UpdateFilteredList has run, so UpdateFilteredList must be called first.
 */
using DYMO.AddressBook;
using DYMO.CrossPlatform.Common.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels.AddressBookVMs
{
    public class SelectionContactActions
    {
        private readonly Action<AddressListEntry> _selectedEntryAction;
        public List<AddressListEntry> SelectedEntries;
        public List<AddressListEntry> FilteredEntries;
        private DelegateCommand<AddressListEntry> _selectedEntryCommand;

        public ICommand SelectedEntryCommand => _selectedEntryCommand ?? (_selectedEntryCommand = new DelegateCommand<AddressListEntry>(OnSelectedEntry));

        private void OnSelectedEntry(AddressListEntry entry)
        {
            // IsChecked already holds the new state when the command runs, so it decides whether
            // to add or remove.
            if (entry.IsChecked)
            {
                SelectedEntries.Add(entry);
            }
            else
            {
                SelectedEntries.Remove(entry);
            }
            _selectedEntryAction.Invoke(entry);
        }

        public SelectionContactActions(Action<AddressListEntry> selectedEntryAction)
        {
            SelectedEntries = new List<AddressListEntry>();
            _selectedEntryAction = selectedEntryAction;
        }

        public void UpdateFilteredList(string searchText, List<AddressListEntry> entries)
        {
            // Matching ignores case: the search "main" keeps "12 Main St". An empty search keeps
            // every entry, and null entries give an empty list.
            FilteredEntries = entries?.Where(w => string.IsNullOrEmpty(searchText) || w.RawData.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1).ToList() ?? new List<AddressListEntry>();
        }

        public void SelectAllEntries()
        {
            foreach (AddressListEntry element in FilteredEntries)
            {
                element.IsChecked = true;
                // Avoids listing an entry twice when it was already selected, for example under an
                // earlier filter.
                if (!SelectedEntries.Contains(element))
                {
                    SelectedEntries.Add(element);
                }
            }
        }

        public void UnselectAllEntries()
        {
            foreach (AddressListEntry element in FilteredEntries)
            {
                element.IsChecked = false;
                // Entries selected but outside the current filter stay selected.
                SelectedEntries.Remove(element);
            }
        }
    }
}
