/*
 * Lets the user choose a table from a data file and whether its first row holds headers, for
 * import into the current label. The constructor rejects files that cannot be opened, loads the
 * table names, picks the first one, and starts a background read. Each later change of table or
 * header option starts another read. Every successful read refreshes DataTable and recomputes
 * DoesSheetMatch, which is true when each column mapped by the label's objects exists in the
 * table. Import and Cancel close the window with true or false, and errors are logged and shown in
 * an OK box on the main thread.
 */
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Library.TypeConfiguration;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Exceptions;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// A standalone Data Select view model.
    /// </summary>
    [Storyboard("DataSelection", "DataSelection")]
    public class DataSelectionViewModel : BaseViewModelWithServices
    {
        #region Members

        private string _filepath;

	    #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filepath">Path to import data from</param>
        public DataSelectionViewModel(string filepath)
        {
            // The path must be stored before InitDataOptions runs, since every importer call uses
            // it.
            _filepath = filepath;
			this.InitDataOptions();
        }
        #endregion
        
        #region UI Commands

        private DelegateCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get { return _cancelCommand ??= new DelegateCommand(OnCancel); }
        }
        private void OnCancel()
        {
            // False tells the caller that no data is to be imported.
            UserInteractionService.CloseActiveWindow(false);
        }

        /// <summary>
        /// A command to import data to label and close dialog
        /// </summary>
        private DelegateCommand _importCommand;
        public ICommand ImportCommand
        {
            get { return _importCommand ??= new DelegateCommand(OnImport, CanImport); }
        }
        private void OnImport()
        {
            // True tells the caller to import the selected rows.
            UserInteractionService.CloseActiveWindow(true);
        }
	    private bool CanImport()
	    {
		    // A null or empty selection disables Import.
		    return SelectedIndices != null && SelectedIndices.Count() > 0;
	    }
        #endregion

        #region Private property
        private IDataImporter _importer;
        /// <summary>
        /// Resolved once and reused by every read.
        /// </summary>
        private IDataImporter Importer => _importer ??= ServiceLocator.Instance.CreateTypeFromInterface<IDataImporter>();

        #endregion

        #region Properties

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return _dataTable; }
            set 
            {
	            _dataTable = value;
	            this.OnPropertyChanged("DataTable");
            }
		}

		private EnumerableCollection<string> _tableNames = new EnumerableCollection<string>();
		public EnumerableCollection<string> TableNames
		{
			get { return _tableNames; }
			set
			{
				_tableNames = value;
				this.OnPropertyChanged("TableNames");
			}
		}

		private string _selectedTable;
		public string SelectedTable
		{
			get { return _selectedTable; }
			set
			{
				_selectedTable = value;
				this.OnPropertyChanged("SelectedTable");
				// Each assignment, even of the same value, starts a new background read of the
				// whole table.
				ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().StartThread(this.ReadFile, 2);
			}
		}

		private bool _isHeaderLineSupported;
		public bool IsHeaderLineSupported
		{
			get { return _isHeaderLineSupported; }
			set
			{
				_isHeaderLineSupported = value;
				this.OnPropertyChanged("IsHeaderLineSupported");
			}
		}

		private bool _useFirstRowAsHeaders;
		public bool UseFirstRowAsHeaders
		{
			get { return _useFirstRowAsHeaders; }
			set
			{
				_useFirstRowAsHeaders = value;
				this.OnPropertyChanged("UseFirstRowAsHeaders");
				ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().StartThread(this.ReadFile, 2);
			}
		}

		private bool _doesSheetMatch;
		public bool DoesSheetMatch
		{
			get { return _doesSheetMatch; }
			set
			{
				_doesSheetMatch = value;
				this.OnPropertyChanged("DoesSheetMatch");
			}
		}

		private IEnumerable<int> _selecetedIndices;
		public IEnumerable<int> SelectedIndices
		{
			get { return _selecetedIndices; }
			set
			{
				_selecetedIndices = value;
				this.OnPropertyChanged("SelectedIndices");
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// This method initializes the data options for the UI (editable inputs for importing the data)
		/// </summary>
		private void InitDataOptions()
		{
			// A file that cannot be opened is thrown to the caller, which reports it in place of
			// the row selection.
			string msg = "";
			// The importer's message is used both for the log entry and for the NotSupported
			// exception thrown to the caller.
			if (!this.Importer.FileCanBeOpened(_filepath, out msg))
			{
				DYMOLog.Error(new Exception(msg));
				throw new DataException(msg, DataException.EDataErrorType.NotSupported);
			}
			// ReadTableNames
			try
			{
				TableNames.AddRange(Importer.GetTableNamesFromFile(_filepath));
				// The backing field is written directly so that no read is started yet; it is null
				// when the file has no tables.
				_selectedTable = TableNames.FirstOrDefault();

				this.IsHeaderLineSupported = this.Importer.GetIsHeaderLineSupported(_filepath);
				if (IsHeaderLineSupported)
				{
					// This setter starts a read; the explicit start on the next line runs in
					// either case.
					this.UseFirstRowAsHeaders = true;
				}
				ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().StartThread(this.ReadFile, 2);
			}
			catch (Exception e)
			{
				DYMOLog.Error(e);
				// An InvalidFormat data exception with an empty message gets the localized
				// invalid-format text. Any other exception shows its own message; for example, a
				// NotSupported error reading "Sheet locked" shows exactly that.
				this.ErrorString = e is DataException && ((DataException)e).ErrorType == DataException.EDataErrorType.InvalidFormat &&
				                   string.IsNullOrEmpty(e.Message) ? ImportDataLoc.InvalidFormat : e.Message;
				// The error box is posted to the main thread because this path can fail during
				// construction.
				ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(this.ShowError);
			}
		}

		/// <summary>
		/// Perform the actual read from the file
		/// </summary>
		private void ReadFile()
		{
			try
			{
				// Runs on a background thread. The setter raises the change notification from that
				// thread.
				DataTable = Importer.GetDataTableFromFile(_filepath, SelectedTable, UseFirstRowAsHeaders);
				this.SetSheetMatching();
			}
			catch (DataException de)
			{
				// Only DataException is caught here; other exceptions are not handled inside the
				// read.
				DYMOLog.Error(de);
				this.ErrorString = de.Message;
				ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(this.ShowError);
			}
		}

		/// <summary>
		/// Written just before ShowError is posted, so the box shows the latest failure.
		/// </summary>
		private string ErrorString{ get; set; }
		private async void ShowError()
		{
			// The box has an empty title, and only the error text is shown.
			await ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value.ShowOKBox("", ErrorString);
		}

		private void SetSheetMatching()
		{
			// Column names are evaluated lazily, so each Contains call below walks the columns
			// again.
			var columns = DataTable.Columns.Select(p => p.ColumnName);
			var mappednames = this.GetMappedColumnNames();

			// Starts true, so a label with no mapped columns always matches.
			bool match = true;
			foreach (var m in mappednames)
			{
				if (!columns.Contains(m))
				{
					match = false;
					break;
				}
			}

			DoesSheetMatch = match;
		}

		private IEnumerable<string> GetMappedColumnNames()
		{
			List<string> mappedcolumns = new List<string>();
			// Collects the mapped columns of every data-mappable object in the current label's
			// layout; a name mapped twice appears twice.
			IEnumerable<IDataMappable> mappables = LabelService.CurrentLabel.LayoutManager.LabelObjects.OfType<IDataMappable>();
			foreach (IDataMappable mappable in mappables)
			{
				mappedcolumns.AddRange(mappable.GetMappedColumns());
			}
			return mappedcolumns;
		}

		#endregion

	}
}
