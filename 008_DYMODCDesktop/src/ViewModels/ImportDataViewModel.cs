/*
 * Lets the user pick a data source for labels: a recent file, a browsed file, or contacts from a
 * registered contacts helper. The chosen rows go to DataService.CurrentDataTable. A file or
 * contact list first goes through a selection dialog, and the rows the user did not select are
 * removed. Address book columns from the current table are then carried over. CompletionSource
 * reports the outcome to the caller: true after a successful import, false on cancel. The caller
 * must set CompletionSource before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.Application.AllPlatforms.Controls;
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class ImportDataViewModel : BaseViewModelWithServices, IDialogContent
    {
        private const string NAME_COL = "Name";
        private const string PHONE_COL = "Phone";
        private const string EMAIL_COL = "Email";
        private const string ADDR_COL = "Address";

        private IEnumerableCollection<MasterItem> _items;
        private MasterItem _selectedMasterItem;
        private DataFileWrapper _selectedDataWrapper;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _importCommand;
        private DelegateCommand _importFromFileCommand;
        private DelegateCommand<IContactsHelper> _importFromContactsCommand;

        /// <summary>
        /// The master list is built on first read, so opening the view is enough to fill it.
        /// </summary>
        public IEnumerableCollection<MasterItem> Items
        {
            get
            {
                if (_items == null)
                    LoadItems();
                return _items;
            }
        }
        /// <summary>
        /// Builds the master list in a fixed order: recent files, browse, Google contacts, Outlook
        /// contacts, then Apple contacts if a Mac helper exists. It selects the recent files entry
        /// and raises Items.
        /// </summary>
        public void LoadItems()
        {
            var items = new EnumerableCollection<MasterItem>();

            var recentMaster = new MasterItem(Resources.Localization.ImportDataLoc.RecentFiles, DesktopPreferenceService.RecentlyOpenedDataFiles) { IsEnabled = true };
            var fileMaster = new MasterItem(Resources.Localization.ImportDataLoc.Browse, null) { IsEnabled = true, Command = ImportFromFileCommand };

            // Contacts
            var contactHelpers = DYMO.CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateMany<IContactsHelper>().Select(x => x.Value).ToList();

            // First throws InvalidOperationException if no helper has this provider, and LoadItems
            // then fails. The Google and Windows helpers are therefore required, while the Mac
            // helper below is optional.
            var gContactMaster = new MasterItem(Resources.Localization.ImportDataLoc.GoogleContacts, null) { IsEnabled = true, Command = ImportFromContactsCommand, CommandParameter = contactHelpers.First(p => p.ContactProvider == EContactProvider.Google) };
            var oContactMaster = new MasterItem(Resources.Localization.ImportDataLoc.OutlookContacts, null) { IsEnabled = true, Command = ImportFromContactsCommand, CommandParameter = contactHelpers.First(p => p.ContactProvider == EContactProvider.Windows) };

            items.Add(recentMaster);
            items.Add(fileMaster);

            items.Add(gContactMaster);
            items.Add(oContactMaster);

            var macContactHelper = contactHelpers.FirstOrDefault(p => p.ContactProvider == EContactProvider.MacContacts);
            if (macContactHelper != null)
            {
                var mContactMaster = new MasterItem(Resources.Localization.ImportDataLoc.AppleContacts, null) { IsEnabled = true, Command = ImportFromContactsCommand, CommandParameter = macContactHelper };
                items.Add(mContactMaster);
            }

            _items = items;

            // Recent files is the default page, so the view opens with a list ready to pick from.
            SelectedMasterItem = recentMaster;

            OnPropertyChanged("Items");
        }

        public MasterItem SelectedMasterItem
        {
            get { return _selectedMasterItem; }
            set { _selectedMasterItem = value; OnPropertyChanged("SelectedMasterItem"); }
        }

        public DataFileWrapper SelectedDataWrapper
        {
            get { return _selectedDataWrapper; }
            set { _selectedDataWrapper = value; OnPropertyChanged("SelectedDataWrapper"); }
        }

        public ICommand CancelCommand
        {
            // Cancel reports false to whoever awaits CompletionSource.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => CompletionSource.SetResult(false))); }
        }

        public ICommand ImportCommand
        {
            get { return _importCommand ?? (_importCommand = new DelegateCommand(OnImport, CanImport)); }
        }

        private async void OnImport()
        {
            // Re-imports the recent file that the user selected, through the same dialog flow as a
            // browsed file.
            await this.OpenFile(SelectedDataWrapper.Filepath);
        }

        private bool CanImport()
        {
            // Import is enabled only when a recent file is selected.
            return SelectedDataWrapper != null;
        }

        public ICommand ImportFromFileCommand
        {
            get { return _importFromFileCommand ?? (_importFromFileCommand = new DelegateCommand(OnImportFromFile)); }
        }

        private async void OnImportFromFile()
        {
            // The open-file dialog is filtered with the extensions the registered data importer
            // accepts.
            var filter = DYMO.CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateTypeFromInterface<DYMO.LabelAPI.Interfaces.IDataImporter>().Filter;
            var filename = await UserInteractionService.BrowseForOpenFile(null, filter);
            // A null or empty name means the user closed the browser, so nothing is imported.
            if (!string.IsNullOrEmpty(filename))
            {
                try
                {
                    // An InvalidOperationException from this call ends the import without a
                    // message, and the import dialog stays open.
                    await this.OpenFile(filename);
                }
                catch (System.InvalidOperationException)
                {
                    
                }
            }
        }

        public ICommand ImportFromContactsCommand
        {
            get { return _importFromContactsCommand ?? (_importFromContactsCommand = new DelegateCommand<IContactsHelper>(OnImportFromContacts)); }
        }

        /// <summary>
        /// Asks the helper for an access token; if it yields none, the dialog stays open. Otherwise
        /// it shows the contact picker with multiple selection allowed and imports only the
        /// contacts the user selected.
        /// </summary>
        private async void OnImportFromContacts(IContactsHelper helper)
        {
            var accessToken = await helper.GetAccessToken();
            if (string.IsNullOrEmpty(accessToken))
                return;
            var vm = new ContactSelectionViewModel(accessToken, helper) { AllowMultipleSelection = true };
            var dialogResult = await UserInteractionService.ShowDialogWindow(vm, new DYMO.LabelAPI.DYMOSize(800,500));
            if (dialogResult)
            {
                SetDataTable(vm.Contacts, vm.SelectedIndices);
                CompletionSource.SetResult(true);
            }
        }

        /// <summary>
        /// Awaited by the code that opened this dialog: true means DataService holds new data,
        /// false means the user cancelled.
        /// </summary>
        public System.Threading.Tasks.TaskCompletionSource<bool> CompletionSource { get; set; }

        /// <summary>
        /// The DataSelectionViewModel constructor reads the file, so load errors appear here as
        /// DataException before any dialog opens.
        /// </summary>
        private async System.Threading.Tasks.Task OpenFile(string filename)
        {
            DataSelectionViewModel vm;
            try
            {
                vm = new DataSelectionViewModel(filename);
            }
            catch (DataException ex)
            {
                DYMOLog.Error(ex);
                string errorText = null;
                // Maps the error type to a message: a bad username or an unreadable file each get
                // their own text, and any other error is reported as an invalid format.
                switch (ex.ErrorType)
                {
                    case DataException.EDataErrorType.InvalidUsername: errorText = Resources.Localization.ImportDataLoc.IncorrectUsername; break;
                    case DataException.EDataErrorType.CantOpenFile: errorText = Resources.Localization.ImportDataLoc.FileAccessError; break;
                    default: errorText = Resources.Localization.ImportDataLoc.InvalidFormat; break;
                }

                await UserInteractionService.ShowOKBox(Resources.Localization.ImportDataLoc.FileCannotOpen, errorText);
                return;
            }

            var dialogResult = await UserInteractionService.ShowDialogWindow(vm, new DYMO.LabelAPI.DYMOSize(800, 500));
            // The file is added to the recent list only after the user confirms the selection
            // dialog, so files that fail or are cancelled stay out of it.
            if (dialogResult)
            {
                var dw = new DataFileWrapper(filename);
                DesktopPreferenceService.AddDataFileToRecent(dw);
                SetDataTable(vm.DataTable, vm.SelectedIndices);
                CompletionSource.SetResult(true);
            }
        }

        /// <summary>
        /// Removes the unselected rows, then publishes the table through DataService.
        /// </summary>
        private void SetDataTable(DataTable dt, IEnumerable<int> indices)
        {
            // Rows are removed from last to first so that removing a row never shifts a row still
            // to be checked. With 4 rows and indices {0,2}, row 3 and then row 1 are removed, and
            // the original rows 0 and 2 remain.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (!indices.Contains(i))
                    dt.Rows.RemoveAt(i);
            }
            DataService.CurrentDataTable = AddAddressBookColumnToImportedTable(dt);
        }

        /// <summary>
        /// Copies an AddressBook_ column from the table currently in use into the new table, but
        /// only if the new table has no AddressBook_ column. Once a column has been added, the new
        /// table holds an AddressBook_ column, so later ones are skipped and at most one column is
        /// copied.
        /// </summary>
        private DataTable AddAddressBookColumnToImportedTable(DataTable dt)
        {
            // With no current table there is nothing to carry over, and the imported table is
            // returned unchanged.
            if (DataService.CurrentDataTable != null)
            {
                foreach (DataColumn dtCol in DataService.CurrentDataTable.Columns)
                {
                    if (dtCol.ColumnName.StartsWith("AddressBook_"))
                    {
                        bool hasFiled = false;
                        foreach (DataColumn importCol in dt.Columns)
                        {
                            if (importCol.ColumnName.StartsWith("AddressBook_"))
                            {
                                hasFiled = true;
                                break;
                            }
                        }
                        if (!hasFiled)
                        {
                            // Values are copied by row position. If the current table has 5 rows
                            // and the import has 3, two new empty rows are added to the import so
                            // that all 5 values fit.
                            dt.Columns.Add(dtCol);
                            //set values for that column
                            for (int i = 0; i < DataService.CurrentDataTable.Rows.Count; i++)
                            {
                                //add missing value
                                if (dt.Rows.Count < (i + 1))
                                {
                                    dt.Rows.Add(dt.NewRow());
                                }
                                dt.Rows[i][dtCol.ColumnName] = DataService.CurrentDataTable.Rows[i][dtCol.ColumnName];
                            }
                        }
                    }
                }
            }
            return dt;
        }
    }
}
