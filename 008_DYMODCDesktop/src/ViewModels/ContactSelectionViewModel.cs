/*
 * Loads a user's contacts in the background through an injected helper, shows them as a table that
 * can be narrowed by search text, and returns the rows the user picked. Construction starts the
 * fetch, which sets IsLoading around the await and then fills Contacts. Every SearchText change
 * rebuilds the whole table from the filtered list, and SelectedContacts maps the chosen row
 * indices back onto that same filtered list. Import is enabled only while at least one row index
 * is selected, and both commands close the window with a true or false result.
 */
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("ContactSelection", "ContactSelection")]
    public class ContactSelectionViewModel : BaseViewModelWithServices
    {
        #region Private Members

        private string? _accessToken;
        private IContactsHelper? _helper;
        private EnumerableCollection<DYMOContact>? _contacts;
        private DelegateCommand? _cancelCommand;
        private DelegateCommand? _importCommand;

        private bool _isLoading;
        private bool _allowMultipleSelection;
        private DataTable dataTable;
        private string? _searchText;
        private IEnumerable<int>? _selecetedIndices;

        #endregion
        #region Properties

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));
        private void OnCancel()
        {
            UserInteractionService.CloseActiveWindow(false);
        }

        public ICommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(OnImport, CanImport));

        private void OnImport()
        {
            UserInteractionService.CloseActiveWindow(true);
        }

        private bool CanImport()
        {
            // Requires at least one selected index; null and empty selections both return false.
            return SelectedIndices != null &&
                   SelectedIndices.Count() > 0;
        }

        #endregion
        #region Observables

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool AllowMultipleSelection
        {
            get { return _allowMultipleSelection; }
            set
            {
                _allowMultipleSelection = value;
                OnPropertyChanged(nameof(AllowMultipleSelection));
            }
        }

        public DataTable Contacts 
        {
            get
            {
                return dataTable;
            }
            set
            {
                dataTable = value;
                OnPropertyChanged(nameof(Contacts));
            }
        }

        public string? SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));

                // The table is rebuilt on every assignment, even when the text is unchanged, and
                // the old table object is replaced rather than edited.
                Contacts = GetDataTableFromContactList();
            }
        }

        public IEnumerable<int>? SelectedIndices
        { 
            get { return _selecetedIndices; }
            set
            {
                _selecetedIndices = value;
                OnPropertyChanged(nameof(SelectedIndices));
            }
        }

        public EnumerableCollection<DYMOContact>? SelectedContacts
        {
            get
            {
                // Indices are positions in the currently filtered rows, so they must be read under
                // the same SearchText they were chosen with: for filtered contacts [A, B, C] and
                // indices {0, 2} the result is [A, C]. It expects SelectedIndices to be set, as
                // CanImport requires before import.
                EnumerableCollection<DYMOContact> outVal = new EnumerableCollection<DYMOContact>();
                IEnumerable<DYMOContact> filtered = GetFilteredContacts();
                foreach (int index in SelectedIndices)
                {
                    outVal.Add(filtered.ElementAt(index));
                }

                return outVal;
            }
        }

        #endregion
        #region Constructors

        public ContactSelectionViewModel(string accessToken, IContactsHelper helper) : base()
        {
            _accessToken = accessToken;
            _helper = helper;

            // The fetch is handed to IThreadHelper with background priority, so the constructor
            // returns before contacts arrive.
            ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().StartThread(GetContacts, ThreadPriority.Background);
        }

        #endregion
        #region General Methods

        private async void GetContacts()
        {
            IsLoading = true;
            try
            {
                // Contacts is assigned only after the fetch completes; until then it keeps its
                // earlier value.
                _contacts = await _helper.GetContacts(_accessToken);
                Contacts = GetDataTableFromContactList();
            }
            catch (Exception)
            {
                // The fetch failed; the table stays empty.
            }
            finally
            {
                IsLoading = false;
            }
        }

        private IEnumerable<DYMOContact> GetFilteredContacts()
        {
            if (_contacts == null)
                return new List<DYMOContact>();

            if (string.IsNullOrEmpty(SearchText))
                return _contacts;

            // Case-insensitive substring match on four fields: the search "SMI" becomes "smi" and
            // matches a contact named "John Smith".
            string lowerSearch = SearchText.ToLower();
            return _contacts.Where(c => c.FullName.ToLower().Contains(lowerSearch) ||
                                        c.DefaultEMail.Value.ToLower().Contains(lowerSearch) ||
                                        c.DefaultPhoneNumber.Value.ToLower().Contains(lowerSearch) ||
                                        c.DefaultMailingAddress.Value.ToLower().Contains(lowerSearch));
        }

        private DataTable GetDataTableFromContactList()
        {
            // Column names are the localized header strings, and the same strings index each row's
            // cells below.
            DataTable outTable = new DataTable();
            outTable.Columns.Add(new DataColumn(ContactSelectionLoc.Name));
            outTable.Columns.Add(new DataColumn(ContactSelectionLoc.Email));
            outTable.Columns.Add(new DataColumn(ContactSelectionLoc.Phone));
            outTable.Columns.Add(new DataColumn(ContactSelectionLoc.Address));
            outTable.Columns.Add(new DataColumn(ContactSelectionLoc.FullAddress));

            foreach (DYMOContact contact in GetFilteredContacts())
            {
                DataRow newRow = outTable.NewRow();

                newRow[ContactSelectionLoc.Name] = contact.FullName;
                newRow[ContactSelectionLoc.Email] = contact.DefaultEMail.Value;
                newRow[ContactSelectionLoc.Phone] = contact.DefaultPhoneNumber.Value;
                newRow[ContactSelectionLoc.Address] = contact.DefaultMailingAddress.Value;
                // Joins name and mailing address on separate lines, then trims line-break
                // characters from both ends, so an empty name or empty address leaves no blank
                // edge line; the name "Ann" with no address gives just "Ann".
                newRow[ContactSelectionLoc.FullAddress] = string.Join(Environment.NewLine, new string[] { contact.FullName, contact.DefaultMailingAddress.Value }).Trim('\r', '\n');

                outTable.Rows.Add(newRow);
            }

            return outTable;
        }

        #endregion
    }
}
