/*
 * Imports contact data from a spreadsheet or CSV file. The user browses for a file, the importer
 * lists its tables, and the selected table is loaded into a DataTable whose current row is shown
 * as one name/value item per column. Columns are mapped into an address template either one at a
 * time or all at once, and each mapping is sent as a published event. FormattedText holds the
 * mapped template; its data-mapping spans are refreshed for the current row whenever the user
 * moves between records, and the result becomes AddressText. Changing the table or the header
 * option reloads the data and resets the template and the mapping edit box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.AddressBook.Models;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.Services.ServiceInterfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.ViewModels.AddressBookVMs;
using DYMO.Application.AllPlatforms.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("ImportFromDataFile", "ImportFromDataFile")]
    public class ImportFromDataFileViewModel : BaseContactsViewModel, IDisposable
    {
        #region Fields
        /// <summary>
        /// Path of the last file chosen. Every table reload reads from this path.
        /// </summary>
        protected string _currentFileName;
        /// <summary>
        /// Column names sent to the mapping. Single moves append to the list, while auto-map
        /// replaces it with every column.
        /// </summary>
        private List<string> _columnsSelectedList;
        /// <summary>
        /// Whether auto-mapping is allowed. It is true after any reset or blanking of the address
        /// text and false right after an auto-map.
        /// </summary>
        private bool _canAuto;
        private bool _isImportingExcel;
        private string _addressText;
        private DYMOFormattedText _formattedText;
        private bool _hideMEB;

        /// <summary>
        /// A public field; writing it directly skips the change notification that EnableOldDesign
        /// raises.
        /// </summary>
        public bool _enableOldDesign;
        #endregion
        #region Events
        /// <summary>
        /// Raised after every population. The argument is true when the table was reloaded from the
        /// file and false when only the current record moved.
        /// </summary>
        public event EventHandler<bool> ColumnDataCollectionsHaveChanged;
        #endregion
        #region Properties
        public bool IsImportingExcel
        {
            get
            {
                return _isImportingExcel;
            }
            set
            {
                _isImportingExcel = value;
                OnPropertyChanged("IsImportingExcel");
            }
        }

        /// <summary>
        /// One-based position for display; before any load, CurrentIndex is -1, so this shows 0.
        /// </summary>
        public int CurrentItemPosition { get { return CurrentIndex + 1; } }

        /// <summary>
        /// Zero when no table is loaded.
        /// </summary>
        public int TotalItems { get { return ImportedDataTable == null ? 0 : ImportedDataTable.Rows.Count; } }

        public string AddressText
        {
            // A null value is replaced by an empty string and stored, so readers never see null.
            get { return  _addressText = _addressText ?? string.Empty; }
            set
            {
                // Only a change that leaves the text blank re-enables auto-mapping and resets the
                // mapping edit box.
                if (SetField(ref _addressText, value, "AddressText") && string.IsNullOrWhiteSpace(_addressText))
                {
                    _canAuto = true;
                    // Reset the key print Edit Box
                    EventService.GetEvent<ResetAddressMapEditBoxEvent> ().Publish(true);
                }
            }
        }

        public DYMOFormattedText FormattedText
        {
            get
            {
                return _formattedText;
            }
            set
            {
                _formattedText = value;
                // Recomputes AddressText from the spans. A null value leaves AddressText as it is,
                // and no change notification is raised for FormattedText itself.
                SetAddressTextFromFormattedText();
            }
        }

        public bool HideMEB
        {
            get
            {
                return _hideMEB;
            }
            set
            {
                _hideMEB = value;
                OnPropertyChanged("HideMEB");
            }
        }

        public bool EnableOldDesign
        {
            get
            {
                return _enableOldDesign;
            }
            set
            {
                if (_enableOldDesign != value)
                {
                    _enableOldDesign = value;
                    OnPropertyChanged("EnableOldDesign");
                }
            }
        }
        #endregion
        /// <summary>
        /// -1 means no row is selected yet; each table load sets it to 0.
        /// </summary>
        protected int CurrentIndex { get; set; } = -1;

        public ImportFromDataFileViewModel()
        {
            // Set through the field so the constructor raises no notification for it.
            _enableOldDesign = true;
            _columnsSelectedList = new List<string>();
            _addressText = string.Empty;
            _canAuto = true;
            HideMEB = true;
        }


        #region ImportedFromExcel

        #region Properties

        private ObservableCollection<ImportedTableRowItem> _importedRowValues;
        public ObservableCollection<ImportedTableRowItem> ImportedRowValues
        {
            get
            {
                // Created on first read, so bindings never get null.
                if (_importedRowValues == null)
                {
                    _importedRowValues = new ObservableCollection<ImportedTableRowItem>();
                }
                return _importedRowValues;
            }
            set
            {
                _importedRowValues = value;
                OnPropertyChanged("ImportedRowValues");
            }
        }

        private ImportedTableRowItem _currentImpItemSelected;
        public ImportedTableRowItem CurrentImpItemSelected
        {
            get
            {
                return _currentImpItemSelected;
            }
            set
            {
                _currentImpItemSelected = value;
                OnPropertyChanged("CurrentImpItemSelected");
            }
        }


        private ObservableCollection<string> _tablesNames;
        public ObservableCollection<string> TablesNames
        {
            get
            {
                if (_tablesNames == null)
                {
                    _tablesNames = new ObservableCollection<string>();
                }
                return _tablesNames;
            }
        }

        private string _selectedTableName;
        public string SelectedTableName
        {
            get
            {
                return _selectedTableName;
            }
            set
            {
                if (value != _selectedTableName)
                {
                    _selectedTableName = value;
                    OnPropertyChanged("SelectedTableName");
                    // The table is reloaded first, then the template is cleared. Setting
                    // FormattedText to null does not clear AddressText, which is why AddressText
                    // is emptied explicitly below.
                    PopulateImportedRowsList();
                    FormattedText = null;
                    // Reset the key print Edit Box
                    EventService.GetEvent<ResetAddressMapEditBoxEvent>().Publish(true);
                    //When option changes Text is set to empty.
                    AddressText = string.Empty;
                    _canAuto = true;
                }
            }
        }
        private bool _firstRowAsHeaders;
        public bool FirstRowAsHeaders
        {
            get
            {
                return _firstRowAsHeaders;
            }
            set
            {
                if (_firstRowAsHeaders != value)
                {
                    _firstRowAsHeaders = value;
                    OnPropertyChanged("FirstRowAsHeaders");
                    // Switching header mode changes the column names and the row count, so the
                    // table is reloaded and the template is reset in the same order as for a table
                    // change.
                    PopulateImportedRowsList();
                    FormattedText = null;
                    // Reset the key print Edit Box
                    EventService.GetEvent<ResetAddressMapEditBoxEvent>().Publish(true);
                    //When option changes Text is set to empty.
                    AddressText = string.Empty;
                    _canAuto = true;
                }
            }
        }

        private IDataImporter _importer;
        private IDataImporter Importer
        {
            // Resolved from the service locator on first use and then reused.
            get { return _importer = _importer ?? ServiceLocator.Instance.CreateTypeFromInterface<IDataImporter>(); }
        }


        private DataTable _importedDataTable;
        public DataTable ImportedDataTable
        {
            get
            {
                return _importedDataTable;
            }
            set
            {
                _importedDataTable = value;
                OnPropertyChanged("ImportedDataTable");
            }
        }
        #endregion

        #region Commands

        #region ImportFromExcelCommand

        private DelegateCommand _importFromExcelCommand;
        public ICommand ImportFromExcelCommand
        {
            get { return _importFromExcelCommand = _importFromExcelCommand ?? new DelegateCommand(OnImportFromExcel); }
        }
        private async void OnImportFromExcel()
        {
            var waitCursor = ServiceLocator.Instance.CreateTypeFromInterface<IWaitCursor>();
            // The wait cursor is hidden in the finally block whatever the outcome.
            waitCursor.ShowWaitCursor();
            try
            {
                var result = await UserInteractionService.BrowseForOpenFile(".xlsx",new [] { "xlsx", "xls", "csv" }, "(*.xlsx, *.xls, *.csv)");

                // A null or empty path means the browse was cancelled.
                if (!string.IsNullOrEmpty(result))
                {
                    _currentFileName = result;
                    TablesNames.Clear();
                    foreach (var item in Importer.GetTableNamesFromFile(result))
                    {
                        TablesNames.Add(item);
                    }
                    // Setting the name reloads only if it differs from the previous one. The
                    // explicit load below still reads the new file when the first table has the
                    // same name as before, such as two files that both start with the same sheet.
                    SelectedTableName = TablesNames.FirstOrDefault();
                    PopulateImportedRowsList();
                    IsImportingExcel = true;
                }
                else
                {
                    // On cancel, waits 50 ms and then lets a derived class reset its list
                    // selection.
                    await Task.Delay(50);
                    ResetListSelection();
                }
            }
            catch (DataException ex)
            {
                // Login and access errors get their own messages; any other error type is reported
                // as an invalid format.
                IsImportingExcel = false;

                DYMOLog.Error(ex);

                var message = string.Empty;
                switch (ex.ErrorType)
                {
                    case DataException.EDataErrorType.ErrorDatabaseLogin:
                        message = Resources.Localization.ImportDataLoc.IncorrectUsername;
                        break;
                    case DataException.EDataErrorType.FileOrDatabaseAccess:
                        message = Resources.Localization.ImportDataLoc.FileAccessError;
                        break;
                    default:
                        message = Resources.Localization.ImportDataLoc.InvalidFormat;
                        break;
                }
                // The notification is shown for three seconds.
                this.UserInteractionService.ShowNotification(message, TimeSpan.FromSeconds(3));

                ResetListSelection();
            }
            finally
            {
                waitCursor.HiedeWaitCursor();
            }
        }

        #endregion

        #region MoveFieldToAddressCommand

        private DelegateCommand _moveFieldToAddressDelCommand;
        public ICommand MoveFieldToAddressCommand
        {
            get
            {
                // Enabled only while a row item is selected.
                return _moveFieldToAddressDelCommand = _moveFieldToAddressDelCommand ?? new DelegateCommand(OnMoveFieldToAddress, CanMoveFieldToAddress);
            }
        }

        public virtual bool CanMoveFieldToAddress()
        {
            return CurrentImpItemSelected != null;
        }

        protected virtual void OnMoveFieldToAddress()
        {
            // The same column can be added more than once; List.Add keeps duplicates.
            _columnsSelectedList.Add(CurrentImpItemSelected.ColumnName);
            EventService.GetEvent<AddressDataMappingAddedEvent>().Publish(CurrentImpItemSelected.ColumnName);
        }

        #endregion

        #region MoveAutoToAddressCommand

        private DelegateCommand _moveAutoToAddressDelCommand;
        public ICommand MoveAutoToAddressCommand
        {
            get { return _moveAutoToAddressDelCommand = _moveAutoToAddressDelCommand ?? new DelegateCommand(OnMoveAutoToAddress, CanMoveAuto); }
        }

        public bool CanMoveAuto()
        {
            // Allowed when the flag is set or the template is null or blank. Concatenating with
            // string.Empty turns the template into its string form.
            return _canAuto || FormattedText == null || string.IsNullOrWhiteSpace(FormattedText + string.Empty);
        }

        private void OnMoveAutoToAddress()
        {

            // Replaces any earlier picks with every column in table order; this needs a loaded
            // table.
            _columnsSelectedList.Clear();
            foreach (var item in ImportedDataTable.Columns)
            {
                _columnsSelectedList.Add(item.ColumnName);
            }

            // Auto-map stays off until the address text becomes blank or the controls are reset.
            _canAuto = false;
            EventService.GetEvent<AddressAutoDataMappingAddedEvent>().Publish(_columnsSelectedList);
        }
        #endregion

        #region PreviousRecordCommand

        private DelegateCommand _previousRecordCommand;
        public ICommand PreviousRecordCommand
        {
            get
            {
                return _previousRecordCommand = _previousRecordCommand ?? new DelegateCommand(OnPreviousRecord, CanPreviousRecord);
            }
        }

        private bool CanPreviousRecord()
        {
            // At index 0, 0 - 1 is below zero, so Previous is disabled.
            return ImportedDataTable != null && (CurrentIndex - 1) >= 0;
        }

        private void OnPreviousRecord()
        {
            // The index moves first, then the row items are rebuilt without rereading the file,
            // then the spans are refreshed for the new row.
            CurrentIndex--;
            PopulateImportedRowsList(false);
            SetAddressTextFromFormattedText();
        }
        #endregion

        #region NextRecordCommand

        private DelegateCommand _nextRecordCommand;
        public ICommand NextRecordCommand
        {
            get { return _nextRecordCommand = _nextRecordCommand ?? new DelegateCommand(OnNextRecord, CanNextRecord); }
        }

        private bool CanNextRecord()
        {
            // With 5 rows at index 4, 4 + 1 is not less than 5, so Next is disabled.
            return ImportedDataTable != null && (CurrentIndex + 1) < ImportedDataTable.Rows.Count;
        }

        private void OnNextRecord()
        {
            CurrentIndex++;
            PopulateImportedRowsList(false);
            SetAddressTextFromFormattedText();
        }
        #endregion

        #endregion
        #endregion
        #region Private Methods
        
        /// <summary>
        /// With loadTable true, the file is reread and the index goes back to the first row. With
        /// false, the loaded table is reused at CurrentIndex.
        /// </summary>
        private void PopulateImportedRowsList(bool loadTable = true)
        {
            if (loadTable)
            {
                ImportedDataTable = Importer.GetDataTableFromFile(_currentFileName, SelectedTableName , FirstRowAsHeaders);
                CurrentIndex = 0;
            }
            HandleImportedDataTable();

            // These computed properties have no setters, so their changes are raised here.
            OnPropertyChanged("CurrentItemPosition");
            OnPropertyChanged("TotalItems");
            ColumnDataCollectionsHaveChanged?.Invoke(this, loadTable);
        }

        protected virtual void HandleImportedDataTable()
        {
            // An empty table returns early and leaves the previous row items in place.
            if (ImportedDataTable.Rows.Count <= 0)
            {
                return;
            }
           
            ImportedRowValues.Clear();
            // CurrentIndex must point at an existing row at this point.
            var rowItem = ImportedDataTable.Rows[CurrentIndex];

            for (var i = 0; i < ImportedDataTable.Columns.Count; i++)
            {
                var column = ImportedDataTable.Columns[i];
                // One item per column, in column order, holding that column's value in the current
                // row.
                var item = new ImportedTableRowItem
                {
                    ColumnName = column.ColumnName,
                    TextValue = rowItem[column]
                };
                ImportedRowValues.Add(item);
            }
        } 

        protected virtual void SetAddressTextFromFormattedText()
        {
            if (FormattedText != null)
            {
                // Only data-mapping spans are refreshed for the current row; other text in the
                // template is kept as it is.
                foreach (var range in FormattedText.AllTextSpans.OfType<DataMappingTextSpan>())
                {
                    range.UpdateText(ImportedDataTable, CurrentIndex);
                }
                // Blank resulting text re-enables auto-mapping through the AddressText setter.
                AddressText = FormattedText + string.Empty;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the import controls to their pre-import state. If FirstRowAsHeaders was true,
        /// setting it to false reloads the table from the current file through its setter. The
        /// selected table name and the loaded table are kept.
        /// </summary>
        public void ResetPropertiesControls()
        {
            _columnsSelectedList.Clear();
            _canAuto = true;
            IsImportingExcel = false;
            HideMEB = true;
            FirstRowAsHeaders = false;
            AddressText = string.Empty;
            CurrentImpItemSelected = null;
            FormattedText = null;
            AddressText = string.Empty;
            TablesNames.Clear();

            // Reset the key print Edit Box
            EventService.GetEvent<ResetAddressMapEditBoxEvent>().Publish(true);
        }

        /// <summary>
        /// A hook for derived classes that own a list selection.
        /// </summary>
        public virtual void ResetListSelection()
        {
            // Base class does nothing
        }

        #endregion

        #region IDisposable
        private bool Disposed { get; set; }

        /// <summary>
        /// Only marks the instance as disposed; nothing is released.
        /// </summary>
        public void Dispose()
        {
            if (!Disposed)
            {
                Disposed = true;
            }
        }
        #endregion
    }
}
