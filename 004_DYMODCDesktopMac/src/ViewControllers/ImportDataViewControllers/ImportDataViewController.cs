/*
 * Runs the first import step: a list of data sources (recent files, browse, Google, Outlook and
 * Apple contacts) next to a collection of recently opened data files. Choosing a source sets
 * SelectedImportItem, whose setter runs HandleCategoryChanged to light only that source's button,
 * record it on the view model, and either fill the recent-files list or run the item's command at
 * once. Selecting a recent file sets ViewModel.SelectedDataWrapper, which Import then uses; a
 * double-click imports directly. The hosting dialog's completion source arrives through a
 * MainWindowDialogRequested event, and Done cancels it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Controls;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Layouts;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Views;
using Foundation;
using ObjCRuntime;

using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers
{
    [Register("ImportDataViewController")]
    public class ImportDataViewController : BaseVMNoNewViewController<ImportDataViewModel>
    {
        /// <summary>
        /// Position of the current source in ViewModel.Items, from 0 for recent files to 4 for
        /// Apple contacts, set in HandleCategoryChanged.
        /// </summary>
        private int _lastIndex;
        private MasterItem _selectedImportItem;
        /// <summary>
        /// The setter reruns HandleCategoryChanged even when the same item is set again, so
        /// choosing Browse twice runs its command twice.
        /// </summary>
        public MasterItem SelectedImportItem
        {
            get => _selectedImportItem;
            set
            {
                _selectedImportItem = value;
                HandleCategoryChanged();
            }
        }

        #region Constructors
        public ImportDataViewController(NativeHandle handle) : base(handle) => Initialize();

        [Export("initWithCoder:")]
        public ImportDataViewController(NSCoder coder) : base(coder) => Initialize();

        public ImportDataViewController() : base("ImportDataView", NSBundle.MainBundle) => Initialize();
        #endregion

        /// <summary>
        /// Each constructor runs this, so the dialog and double-click events are handled from
        /// construction on.
        /// </summary>
        void Initialize()
        {
            _lastIndex = 0;
            EventService.GetEvent<MainWindowDialogRequested>().Subscribe(OnDialogRequested);
            EventService.GetEvent<RecentDataFileDoubleClickedEvent>().Subscribe(OnRecentFileDoubleClicked);
        }

        /// <summary>
        /// Completion source of the dialog hosting this controller; DoneButtonClicked cancels it,
        /// so a MainWindowDialogRequested event must have set it first.
        /// </summary>
        protected TaskCompletionSource<bool> TaskCompletionSource { get; set; }

        private void OnDialogRequested(TaskCompletionSource<bool> obj)
        {
            TaskCompletionSource = obj;
        }

        /// <summary>
        /// When SelectedImportItem is still null, HandleCategoryChanged only turns every source
        /// button off. The layout cast expects a CollectionViewLeftFlowLayout; items are 950 by 40
        /// with 5 points between them. The delegate's SelectionChanged feeds
        /// CollDelegate_SelectionChanged, and recent-file items come from the
        /// "RecentDataFileCollectionViewItem" nib under the "recentFileItem" identifier.
        /// </summary>
        protected override void InitializeBindings()
        {
            HandleCategoryChanged();
            CollectionViewLeftFlowLayout flow = _recentFilesCollectionView.CollectionViewLayout as CollectionViewLeftFlowLayout;

            flow.SectionInset = new NSEdgeInsets();
            flow.ItemSize = new CGSize(950, 40);
            flow.MinimumInteritemSpacing = 5;
            CollectionViewChangedDelegate del = new CollectionViewChangedDelegate();
            del.SelectionChanged += CollDelegate_SelectionChanged;
            _recentFilesCollectionView.Delegate = del;
            _recentFilesCollectionView.RegisterNib(new NSNib("RecentDataFileCollectionViewItem", NSBundle.MainBundle), "recentFileItem");
        }

        protected override void SetControlProperties()
        {
            SetStrings();
            SetStyles();
        }

        /// <summary>
        /// Selecting the first item, recent files, fills the recent list when the view loads.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            SelectedImportItem = ViewModel.Items[0];
            _recentFilesButton.State = NSCellStateValue.On;
        }

        private void SetStyles()
        {
            _bottomBox.BorderColor = UIColors.BorderBrush;
            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;

            // default
            _recentFilesButton.State = NSCellStateValue.On;

            _emptyListTextField.SetStyle(NSTextFieldExtension.EStyles.BodyDisable);
        }

        private void SetStrings()
        {
            _cancelButton.Text = ImportDataLoc.Cancel;
            _importButton.Text = ImportDataLoc.Import;

            _recentFilesButton.Title = ImportDataLoc.RecentFiles;
            _browseFileButton.Title = ImportDataLoc.Browse;
            _googleContactsButton.Title = ImportDataLoc.GoogleContacts;
            _outlookContactsButton.Title = ImportDataLoc.OutlookContacts;
            _appleContactsButton.Title = ImportDataLoc.AppleContacts;
            // Hidden, so the Apple contacts source cannot be clicked in this view.
            _appleContactsButton.Hidden = true;

            _emptyListTextField.StringValue = ImportDataLoc.NoRecent;
        }

        /// <summary>
        /// Turns all five buttons off first so only the chosen one shows On. Items are matched by
        /// Name against localized strings, so a name that matches none leaves every button off.
        /// Recent files runs no command and builds the list instead; Browse runs its command with
        /// null; the contact sources pass their CommandParameter.
        /// </summary>
        private void HandleCategoryChanged()
        {
            _recentFilesButton.State = NSCellStateValue.Off;
            _browseFileButton.State = NSCellStateValue.Off;
            _googleContactsButton.State = NSCellStateValue.Off;
            _outlookContactsButton.State = NSCellStateValue.Off;
            _appleContactsButton.State = NSCellStateValue.Off;

            if (SelectedImportItem != null)
            {
                ViewModel.SelectedMasterItem = SelectedImportItem;

                if (SelectedImportItem.Name == ImportDataLoc.RecentFiles)
                {
                    _recentFilesButton.State = NSCellStateValue.On;
                    _emptyListTextField.StringValue = ImportDataLoc.NoRecent;
                    _lastIndex = 0;
                    UpdateDataSource();
                }
                else if (SelectedImportItem.Name == ImportDataLoc.Browse)
                {
                    _browseFileButton.State = NSCellStateValue.On;
                    _lastIndex = 1;
                    ViewModel.SelectedMasterItem.Command.Execute(null);
                }
                else if (SelectedImportItem.Name == ImportDataLoc.GoogleContacts)
                {
                    _googleContactsButton.State = NSCellStateValue.On;
                    _lastIndex = 2;
                    ViewModel.SelectedMasterItem.Command.Execute(ViewModel.SelectedMasterItem.CommandParameter);
                }
                else if (SelectedImportItem.Name == ImportDataLoc.OutlookContacts)
                {
                    _outlookContactsButton.State = NSCellStateValue.On;
                    _lastIndex = 3;
                    ViewModel.SelectedMasterItem.Command.Execute(ViewModel.SelectedMasterItem.CommandParameter);
                }
                else if (SelectedImportItem.Name == ImportDataLoc.AppleContacts)
                {
                    _appleContactsButton.State = NSCellStateValue.On;
                    _lastIndex = 4;
                    ViewModel.SelectedMasterItem.Command.Execute(ViewModel.SelectedMasterItem.CommandParameter);
                }
            }
        }

        /// <summary>
        /// Builds a new data source on each call from the recently opened data files and hides the
        /// list when there are none.
        /// </summary>
        private void UpdateDataSource()
        {
            RecentlyOpenedDataFilesViewDataSource source = new RecentlyOpenedDataFilesViewDataSource();
            source.Items = ViewModel.DesktopPreferenceService.RecentlyOpenedDataFiles;
            source.NumberOfItemsChanged += Source_NumberOfItemsChanged;
            _recentFilesCollectionView.DataSource = source;
            _recentFilesScrollView.Hidden = source.Items.Count() == 0;

            // Passes any current selection to the view model; with nothing selected,
            // SelectedDataWrapper keeps its value.
            CollDelegate_SelectionChanged(this, null);
        }

        /// <summary>
        /// Keeps the list hidden whenever the data source reports zero items, e.g. after the last
        /// entry is removed.
        /// </summary>
        private void Source_NumberOfItemsChanged(object sender, nint count)
        {
            _recentFilesScrollView.Hidden = count == 0;
        }

        /// <summary>
        /// Uses only the first index path in the set, so with several items selected just one
        /// reaches the view model.
        /// </summary>
        private void CollDelegate_SelectionChanged(object sender, EventArgs args)
        {
            NSSet indexPaths = _recentFilesCollectionView.SelectionIndexPaths;

            if (indexPaths.Count > 0)
            {
                NSIndexPath path = indexPaths.First() as NSIndexPath;
                // The cast expects the item to be a RecentDataFileCollectionViewItem, as
                // registered in InitializeBindings.
                RecentDataFileCollectionViewItem item = _recentFilesCollectionView.GetItem(path.Item) as RecentDataFileCollectionViewItem;
                ViewModel.SelectedDataWrapper = item.DataFileWrapper;
            }
        }

        /// <summary>
        /// A double-click imports at once, without needing a selection or the Import button.
        /// </summary>
        private void OnRecentFileDoubleClicked(DataFileWrapper wrapper)
        {
            ViewModel.SelectedDataWrapper = wrapper;
            ViewModel.ImportCommand.Execute(null);
        }

        #region Outlets

        [Outlet]
        private DYMOListButton _appleContactsButton { get; set; }

        [Outlet]
        private NSBox _bottomBox { get; set; }

        [Outlet]
        private DYMOListButton _browseFileButton { get; set; }

        [Outlet]
        private DYMOButton _cancelButton { get; set; }

        [Outlet]
        private NSTextField _emptyListTextField { get; set; }

        [Outlet]
        private DYMOListButton _googleContactsButton { get; set; }

        [Outlet]
        private DYMOButton _importButton { get; set; }

        [Outlet]
        private DYMOListButton _outlookContactsButton { get; set; }

        [Outlet]
        private DYMOListButton _recentFilesButton { get; set; }

        [Outlet]
        private NSCollectionView _recentFilesCollectionView { get; set; }

        [Outlet]
        private NSScrollView _recentFilesScrollView { get; set; }

        #endregion

        #region Actions
        /// <summary>
        /// Cancelling ends the awaiting caller's task as cancelled; this throws if
        /// TaskCompletionSource was never set.
        /// </summary>
        [Action("DoneButtonClicked:")]
        void DoneButtonClicked(NSObject sender)
        {
            TaskCompletionSource.SetCanceled();
        }

        /// <summary>
        /// Only the recent-files source with a chosen file imports here; the other sources act
        /// through their commands when selected.
        /// </summary>
        [Action("ImportButtonClicked:")]
        void ImportButtonClicked(NSObject sender)
        {
            if (SelectedImportItem.Name == ImportDataLoc.RecentFiles && ViewModel.SelectedDataWrapper != null)
            {
                ViewModel.ImportCommand.Execute(null);
            }
        }

        /// <summary>
        /// Maps each source button to its position in ViewModel.Items (0 to 4), which must line up
        /// with the item names HandleCategoryChanged matches; any other sender throws.
        /// </summary>
        [Action("ListButtonClicked:")]
        void ListButtonClicked(NSObject sender)
        {
            if (sender == _recentFilesButton)
            {
                SelectedImportItem = ViewModel.Items[0];
            }
            else if (sender == _browseFileButton)
            {
                SelectedImportItem = ViewModel.Items[1];
            }
            else if (sender == _googleContactsButton)
            {
                SelectedImportItem = ViewModel.Items[2];
            }
            else if (sender == _outlookContactsButton)
            {
                SelectedImportItem = ViewModel.Items[3];
            }
            else if (sender == _appleContactsButton)
            {
                SelectedImportItem = ViewModel.Items[4];
            }
            else
            {
                throw new ArgumentException("Unknown button");
            }
        }
        #endregion

        /// <summary>
        /// Disposes each outlet that is set and nulls it, so later access finds null rather than a
        /// disposed object.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_bottomBox != null)
            {
                _bottomBox.Dispose();
                _bottomBox = null;
            }

            if (_browseFileButton != null)
            {
                _browseFileButton.Dispose();
                _browseFileButton = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_emptyListTextField != null)
            {
                _emptyListTextField.Dispose();
                _emptyListTextField = null;
            }

            if (_googleContactsButton != null)
            {
                _googleContactsButton.Dispose();
                _googleContactsButton = null;
            }

            if (_importButton != null)
            {
                _importButton.Dispose();
                _importButton = null;
            }

            if (_outlookContactsButton != null)
            {
                _outlookContactsButton.Dispose();
                _outlookContactsButton = null;
            }

            if (_appleContactsButton != null)
            {
                _appleContactsButton.Dispose();
                _appleContactsButton = null;
            }

            if (_recentFilesButton != null)
            {
                _recentFilesButton.Dispose();
                _recentFilesButton = null;
            }

            if (_recentFilesCollectionView != null)
            {
                _recentFilesCollectionView.Dispose();
                _recentFilesCollectionView = null;
            }

            if (_recentFilesScrollView != null)
            {
                _recentFilesScrollView.Dispose();
                _recentFilesScrollView = null;
            }
        }
    }
}
