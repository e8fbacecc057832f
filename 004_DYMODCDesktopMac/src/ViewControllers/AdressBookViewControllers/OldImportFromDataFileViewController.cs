/*
 * Drives the screen for importing contacts from a data file: it shows the rows of the chosen table
 * in a collection view and lets the user pick a field, move it or auto-map fields into an address
 * layout editor, and step through records. Buttons and the table combo box run view model commands
 * through bindings, and the same clicks also publish a lost-focus event so that an open editor
 * closes first. Subscriptions made in Initialize open, close, reset and fill an AddressMapEditBox
 * that is created lazily and hosted in _addressBox. Its formatted text is copied to and from
 * ViewModel.FormattedText and the visible text view by the two Sync methods. _addressMEB and
 * _isMapEditBoxOpened are the shared state, and ViewModel and DymoVM must be assigned before
 * SetControlProperties and InitializeBindings run, since both use them without null checks.
 */
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Layouts;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Resources.Localization;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.ViewModels;
using System;
using System.Linq;

namespace DYMO.DCDesktop.Mac.ViewControllers.AdressBookViewControllers
{
    /// <summary>
    /// The Register attribute exposes the class to the Objective-C runtime under this name, so a
    /// nib can create it.
    /// </summary>
    [Register("OldImportFromDataFileViewController")]
    public class OldImportFromDataFileViewController : BaseViewController
    {
        #region - Constructors -

        /// <summary>
        /// Each constructor calls Initialize, so the event subscriptions exist however the
        /// controller is created: from a native handle, from an archive or in code.
        /// </summary>
        public OldImportFromDataFileViewController(NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public OldImportFromDataFileViewController(NSCoder coder) : base(coder) { Initialize(); }

        /// <summary>
        /// Loads the nib named ImportFromDataFileView from the main bundle, not a nib named after
        /// this class.
        /// </summary>
        public OldImportFromDataFileViewController() : base("ImportFromDataFileView", NSBundle.MainBundle)
        {
            Initialize();
        }

        #endregion

        #region - Locals -

        /// <summary>
        /// Its Items are replaced on each UpdateDataSource, and the Selected flags on those items
        /// are rewritten by the selection handler.
        /// </summary>
        private ImportedRowCollectionViewDataSource source;
        private ImportFromDataFileViewModel _viewModel;
        /// <summary>
        /// True only between OpenAddressMapEditBox and the next CloseAddressMapEditBox or
        /// CreateAddressMapEditBox; while it is false, no lost-focus event is published.
        /// </summary>
        bool _isMapEditBoxOpened { get; set; } = false;
        /// <summary>
        /// Created lazily by CreateAddressMapEditBox and set back to null only when it is closed
        /// with isCloseScreen true (Import or Cancel), so it outlives record navigation and table
        /// changes.
        /// </summary>
        AddressMapEditBox _addressMEB { get; set; } = null;

        #endregion

        #region - Properties -

        public ImportFromDataFileViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        /// <summary>
        /// Supplies the cancel and import commands bound in InitializeBindings.
        /// </summary>
        public DymoContactViewModel DymoVM { get; set; }

        #endregion

        #region - Outlets -

        [Outlet]
        AppKit.NSBox _addressBox { get; set; }

        [Outlet]
        DYMOTextView _addressTextView { get; set; }

        [Outlet]
        AppKit.NSTextField _arrangeFieldHelpLabel { get; set; }

        [Outlet]
        AppKit.NSTextField _arrangeFieldLabel { get; set; }

        [Outlet]
        DYMOButton _autoButton { get; set; }

        [Outlet]
        DYMOButton _cancelButton { get; set; }

        [Outlet]
        AppKit.NSTextField _counterLabel { get; set; }

        [Outlet]
        AppKit.NSTextField _firstRowColumnHeaderLabel { get; set; }

        [Outlet]
        ToggleSwitch _firstRowIsColumnHeader { get; set; }

        [Outlet]
        DYMOButton _importButton { get; set; }

        [Outlet]
        AppKit.NSCollectionView _importFromDataFileCollectionView { get; set; }

        [Outlet]
        AppKit.NSTextField _importListLabel { get; set; }

        [Outlet]
        AppKit.NSTextField _moveHelpLabel { get; set; }

        [Outlet]
        DYMOButton _moveToDesiredFormatButton { get; set; }

        [Outlet]
        DYMOButton _nextRecordButton { get; set; }

        [Outlet]
        DYMOButton _previousRecordButton { get; set; }

        [Outlet]
        AppKit.NSTextField _selectFieldLabel { get; set; }

        [Outlet]
        StringComboBox _tableNameComboBox { get; set; }

        #endregion

        /// <summary>
        /// Subscribes five handlers on the shared event service; these events are how the editor is
        /// opened, closed, reset and given column mappings.
        /// </summary>
        private void Initialize()
        {
            source = new ImportedRowCollectionViewDataSource();
            EventService.GetEvent<AddressMapEditBoxGotFocusEvent>().Subscribe(OnAddressMapEditBoxGotFocusEvent);
            EventService.GetEvent<AddressMapEditBoxLostFocusEvent>().Subscribe(OnAddressMapEditBoxLostFocusEvent);
            EventService.GetEvent<AddressDataMappingAddedEvent>().Subscribe(OnAddressMappingAdded);
            EventService.GetEvent<AddressAutoDataMappingAddedEvent>().Subscribe(OnAutoAddressMappingAdded);
            EventService.GetEvent<ResetAddressMapEditBoxEvent>().Subscribe(OnResetAddressMapEditBox);
        }

        protected override void SetControlProperties()
        {
            ApplyUIStyle();
            // Each call adds one more handler, so the method should run once per view model.
            ViewModel.ColumnDataCollectionsHaveChanged += ViewModel_ColumnDataCollectionsHaveChanged;
        }

        protected override void InitializeBindings()
        {
            // Removes earlier entries from Bindings before new ones are added; the += event
            // handlers below are not affected by this.
            ClearBindings();

            _tableNameComboBox.Items = ViewModel.TablesNames;
            _tableNameComboBox.RefreshComboBox();
            // The delegate forwards collection view selection changes to
            // ImportFromDataFileCollection_SelectionChanged.
            CollectionViewChangedDelegate collectionViewDelegate = new CollectionViewChangedDelegate();
            collectionViewDelegate.SelectionChanged += ImportFromDataFileCollection_SelectionChanged;
            _importFromDataFileCollectionView.Delegate = collectionViewDelegate;

            // These handlers only ask an open editor to close; the work of each button runs
            // through the CommandBindings below, so one click triggers both.
            _tableNameComboBox.Activated += _tableNameComboBox_Activated;
            _tableNameComboBox.SelectedItemChanged += _tableNameComboBox_SelectedItemChanged;
            _autoButton.Activated += _autoButton_Activated;
            _moveToDesiredFormatButton.Activated += _moveToDesiredFormatButton_Activated;
            _previousRecordButton.Activated += _previousRecordButton_Activated;
            _nextRecordButton.Activated += _nextRecordButton_Activated;
            _cancelButton.Activated += _cancelButton_Activated;
            _importButton.Activated += _importButton_Activated;

            // Registers the row item nib under the identifier the data source uses to make items.
            _importFromDataFileCollectionView.RegisterNib(new NSNib("ImportedTableRowViewItem", NSBundle.MainBundle), "importedTableRowEntryItem");

            //Bindings
            this.Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.SelectedTableName)).ToDestination(_tableNameComboBox, nameof(_tableNameComboBox.SelectedItem)).Bind());
            // Keeps the first-row-as-headers toggle and FirstRowAsHeaders in step.
            this.Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.FirstRowAsHeaders)).ToDestination(_firstRowIsColumnHeader, nameof(_firstRowIsColumnHeader.Checked)).Bind());
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_moveToDesiredFormatButton).Execute(ViewModel.MoveFieldToAddressCommand).Bind());
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_autoButton).Execute(ViewModel.MoveAutoToAddressCommand).Bind());
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_previousRecordButton).Execute(ViewModel.PreviousRecordCommand).Bind());
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_nextRecordButton).Execute(ViewModel.NextRecordCommand).Bind());
            // Cancel and Import run commands on DymoVM, not on ViewModel; their Activated handlers
            // also close and discard the editor and clear the text view.
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelButton).Execute(DymoVM.CancelImportCommand).Bind());
            this.Bindings.Add(CommandBinding.Create().WhenButtonPressed(_importButton).Execute(DymoVM.ImportCommand).Bind());
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // Rows and the record counter are rebuilt from the view model every time the view
            // appears.
            UpdateDataSource();
        }

        private void ApplyUIStyle()
        {
            // Sizing applies only when the layout is a CollectionViewExpandableLayout: items are
            // 250 by 25 points with 2 points between them and no section inset.
            if (_importFromDataFileCollectionView.CollectionViewLayout is CollectionViewExpandableLayout flowLayout)
            {
                flowLayout.SectionInset = new NSEdgeInsets(0, 0, 0, 0);
                flowLayout.ItemSize = new CGSize(250, 25);
                flowLayout.MinimumInteritemSpacing = 2;
            }

            _importListLabel.StringValue = ManageContactsLoc.ImportListTitle;
            _firstRowIsColumnHeader.StringValue = ManageContactsLoc.FirstRowHeader;
            _selectFieldLabel.StringValue = ManageContactsLoc.SelectFieldsToImport;
            _arrangeFieldLabel.StringValue = ManageContactsLoc.ArrangeFieldsLayout;
            _moveHelpLabel.StringValue = ManageContactsLoc.ClickDragText;
            _arrangeFieldHelpLabel.StringValue = ManageContactsLoc.AddSpacesFormatContact;
            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = ManageContactsLoc.Cancel;
            _importButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _importButton.Text = ManageContactsLoc.Import;
            _moveToDesiredFormatButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _moveToDesiredFormatButton.Image = NSImage.ImageNamed("arrow-right-20");
            _moveToDesiredFormatButton.ImagePosition = NSCellImagePosition.ImageOnly;
            _autoButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _autoButton.Text = ManageContactsLoc.Auto;
            _previousRecordButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _previousRecordButton.Text = ManageContactsLoc.PreviousRecord;
            _nextRecordButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _nextRecordButton.Text = ManageContactsLoc.NextRecord;

            // The editor's box stays hidden until OpenAddressMapEditBox shows it.
            _addressBox.Hidden = true;
        }

        /// <summary>
        /// Selecting a table, changing the selection, navigating records, moving a field and Auto
        /// all route here to close an open editor before the view model acts.
        /// </summary>
        private void _tableNameComboBox_Activated(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        private void _tableNameComboBox_SelectedItemChanged(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        private void _previousRecordButton_Activated(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        private void _nextRecordButton_Activated(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        private void _moveToDesiredFormatButton_Activated(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        private void _autoButton_Activated(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();
        }

        /// <summary>
        /// A click on the view itself also closes an open editor.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);
            AddressMapEditBoxLostFocusEventPublish();
        }

        /// <summary>
        /// Publishes only while the editor is open; OnAddressMapEditBoxLostFocusEvent then closes
        /// it with isCloseScreen false, keeping the instance.
        /// </summary>
        private void AddressMapEditBoxLostFocusEventPublish()
        {
            if (_isMapEditBoxOpened)
            {
                EventService.GetEvent<AddressMapEditBoxLostFocusEvent>().Publish(true);
            }
        }

        /// <summary>
        /// Closing with true writes the editor's text into the view model before discarding the
        /// editor; then the visible address text is cleared.
        /// </summary>
        private void _importButton_Activated(object sender, EventArgs e)
        {
            CloseAddressMapEditBox(true);
            _addressTextView.TextViewClearStringValue();
        }

        private void _cancelButton_Activated(object sender, EventArgs e)
        {
            CloseAddressMapEditBox(true);
            _addressTextView.TextViewClearStringValue();
        }

        /// <summary>
        /// With loadTable true only the rows and counter refresh. With false the editor is created
        /// if needed, loaded with the view model's text, rebuilt from it and synced back so the
        /// view model and text view show the rebuilt layout.
        /// </summary>
        private void ViewModel_ColumnDataCollectionsHaveChanged(object sender, bool loadTable)
        {
            UpdateDataSource();
            if (loadTable == false)
            {
                CreateAddressMapEditBox();
                SyncAddressTextToAddressMapEditBox();
                _addressMEB.SetContentFromFormattedText();
                SyncAddressTextFromAddressMapEditBox();
            }
        }

        /// <summary>
        /// Only the first selected index path is used; with an empty selection every item is
        /// unselected and CurrentImpItemSelected stays null, which CanMoveFieldToAddress then
        /// checks.
        /// </summary>
        private void ImportFromDataFileCollection_SelectionChanged(object sender, EventArgs e)
        {
            AddressMapEditBoxLostFocusEventPublish();

            var selectedItems = _importFromDataFileCollectionView.SelectionIndexPaths;

            // All Selected flags are cleared first so at most one item is marked after this
            // method.
            ViewModel.CurrentImpItemSelected = null;
            foreach (var item in source.Items)
            {
                item.Selected = false;
            }
            if (selectedItems.Count > 0)
            {
                var indexPath = selectedItems.First() as NSIndexPath;
                // The index path's Item value is used as the position in source.Items, so the
                // collection view's item order must match that collection.
                var item = source.Items.ElementAt((int)indexPath.Item);
                if (item != null)
                {
                    item.Selected = true;
                    ViewModel.CurrentImpItemSelected = item;
                }
            }
            // Reloads so every item redraws its selection state, then enables the move button from
            // the view model's rule.
            _importFromDataFileCollectionView.ReloadData();
            _moveToDesiredFormatButton.Enabled = ViewModel.CanMoveFieldToAddress();
        }

        /// <summary>
        /// When ImportedRowValues is null nothing changes, including the counter. Otherwise the
        /// rows are copied into a new collection and the counter is filled with CurrentItemPosition
        /// and TotalItems, for example 3 and 10 passed into the localized NumOfImportedRecords
        /// format.
        /// </summary>
        private void UpdateDataSource()
        {
            if (ViewModel.ImportedRowValues != null)
            {
                this.source.Items = new System.Collections.ObjectModel.ObservableCollection<DYMO.AddressBook.Models.ImportedTableRowItem>(ViewModel.ImportedRowValues);
                _importFromDataFileCollectionView.DataSource = this.source;
                _importFromDataFileCollectionView.ReloadData();

                _counterLabel.StringValue = string.Format(ManageContactsLoc.NumOfImportedRecords, ViewModel.CurrentItemPosition, ViewModel.TotalItems);
            }
        }

        /// <summary>
        /// Copies editor to view model to text view, then resizes the editor to its content; it
        /// does nothing when there is no editor or its FormattedText is null.
        /// </summary>
        private void SyncAddressTextFromAddressMapEditBox()
        {
            if (_addressMEB?.FormattedText != null)
            {
                ViewModel.FormattedText = _addressMEB.FormattedText;
                _addressTextView.TextViewSetStringValue(FormattedTextNativeHelper.ToMutableAttributedString((ViewModel.FormattedText), false));
                _addressMEB.UpdateEditorSizeToContent();
            }
        }

        /// <summary>
        /// Copies view model to editor; a null view model text leaves the editor's current text in
        /// place.
        /// </summary>
        private void SyncAddressTextToAddressMapEditBox()
        {
            if (_addressMEB != null)
            {
                if (ViewModel?.FormattedText != null)
                {
                    _addressMEB.FormattedText = ViewModel.FormattedText;
                }
            }
        }

        /// <summary>
        /// Text is synced out before anything is closed so edits reach the view model. True also
        /// closes the editor and drops it, so the next Create builds a new one; either way the box
        /// is hidden, the open flag cleared and Auto enabled per CanMoveAuto.
        /// </summary>
        private void CloseAddressMapEditBox(bool isCloseScreen)
        {
            SyncAddressTextFromAddressMapEditBox();
            if (_addressMEB != null)
            {
                _addressMEB.ResignFirstResponder();
                if (isCloseScreen)
                {
                    _addressMEB.CloseAddressMapEditBox();
                    _addressMEB = null;
                }
            }
            _addressBox.Hidden = true;
            _isMapEditBoxOpened = false;
            _autoButton.Enabled = ViewModel.CanMoveAuto();
        }

        /// <summary>
        /// Does nothing if an editor exists. A new one gets the box's size, becomes its content
        /// view and starts hidden with the flag false, so callers that only add mappings never show
        /// it.
        /// </summary>
        private void CreateAddressMapEditBox()
        {
            if (_addressMEB == null)
            {
                var rect = new CGRect(0, 0, _addressBox.Frame.Size.Width, _addressBox.Frame.Size.Height);
                _addressMEB = new AddressMapEditBox(rect);

                _addressBox.ContentView = _addressMEB;
                _addressBox.SetFrameFromContentFrame(rect);
                _addressBox.Hidden = true;
                _isMapEditBoxOpened = false;
            }
        }

        /// <summary>
        /// Skips everything if already open. Otherwise it loads the view model's text, shows the
        /// box and puts the editor's caret at the text view's current selection start, so editing
        /// continues where the user clicked.
        /// </summary>
        private void OpenAddressMapEditBox()
        {
            CreateAddressMapEditBox();
            if (_isMapEditBoxOpened == false)
            {
                SyncAddressTextToAddressMapEditBox();
                _addressMEB.SetContentFromFormattedText();
                _addressMEB.UpdateEditorSizeToContent();
                _addressBox.Hidden = false;
                var cursorLocation = _addressTextView.SelectedRange.Location;
                _addressMEB.SetLocation((int)cursorLocation);
                _addressMEB.SetFirstResponder();
                _isMapEditBoxOpened = true;
            }
        }

        /// <summary>
        /// Exceptions from opening are swallowed. If the got-focus event has no subscribers left
        /// afterward, this handler is subscribed again.
        /// </summary>
        private void OnAddressMapEditBoxGotFocusEvent(bool gotFocus)
        {
            try
            {
                OpenAddressMapEditBox();
            }
            catch
            {
            }
            finally
            {
                if (EventService.GetEvent<AddressMapEditBoxGotFocusEvent>().Subscribers.Any() == false)
                {
                    EventService.GetEvent<AddressMapEditBoxGotFocusEvent>().Subscribe(OnAddressMapEditBoxGotFocusEvent);
                }
            }
        }

        /// <summary>
        /// Closes without discarding the editor. Exceptions are swallowed, and the handler
        /// resubscribes if the event has no subscribers left.
        /// </summary>
        private void OnAddressMapEditBoxLostFocusEvent(bool lostFocus)
        {
            try
            {
                if (_isMapEditBoxOpened)
                {
                    CloseAddressMapEditBox(false);
                }
            }
            catch
            {
            }
            finally
            {
                if (EventService.GetEvent<AddressMapEditBoxLostFocusEvent>().Subscribers.Any() == false)
                {
                    EventService.GetEvent<AddressMapEditBoxLostFocusEvent>().Subscribe(OnAddressMapEditBoxLostFocusEvent);
                }
            }
        }

        /// <summary>
        /// Clears the editor's content when one exists, then closes it while keeping the instance.
        /// </summary>
        private void OnResetAddressMapEditBox(bool obj)
        {
            _addressMEB?.ResetContent();
            CloseAddressMapEditBox(false);
        }

        /// <summary>
        /// Ensures an editor exists, adds all auto-mapped columns and pushes the result to the view
        /// model and text view without showing the box.
        /// </summary>
        private void OnAutoAddressMappingAdded(System.Collections.Generic.List<string> listColumns)
        {
            CreateAddressMapEditBox();
            _addressMEB.AddAutoAddressColumnMapping(listColumns);
            SyncAddressTextFromAddressMapEditBox();
        }

        /// <summary>
        /// Same path as the auto mapping, for a single column name.
        /// </summary>
        private void OnAddressMappingAdded(string columnName)
        {
            CreateAddressMapEditBox();
            _addressMEB.AddAddressColumnMapping(columnName);
            SyncAddressTextFromAddressMapEditBox();
        }

        /// <summary>
        /// Disposes each outlet that is still set and nulls the field, so a repeated call or a
        /// later check on the same field finds null and skips it.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_importFromDataFileCollectionView != null)
            {
                _importFromDataFileCollectionView.Dispose();
                _importFromDataFileCollectionView = null;
            }

            if (_importListLabel != null)
            {
                _importListLabel.Dispose();
                _importListLabel = null;
            }

            if (_firstRowColumnHeaderLabel != null)
            {
                _firstRowColumnHeaderLabel.Dispose();
                _firstRowColumnHeaderLabel = null;
            }

            if (_selectFieldLabel != null)
            {
                _selectFieldLabel.Dispose();
                _selectFieldLabel = null;
            }

            if (_arrangeFieldLabel != null)
            {
                _arrangeFieldLabel.Dispose();
                _arrangeFieldLabel = null;
            }

            if (_moveHelpLabel != null)
            {
                _moveHelpLabel.Dispose();
                _moveHelpLabel = null;
            }

            if (_arrangeFieldHelpLabel != null)
            {
                _arrangeFieldHelpLabel.Dispose();
                _arrangeFieldHelpLabel = null;
            }

            if (_counterLabel != null)
            {
                _counterLabel.Dispose();
                _counterLabel = null;
            }

            if (_addressBox != null)
            {
                _addressBox.Dispose();
                _addressBox = null;
            }

            if (_addressTextView != null)
            {
                _addressTextView.Dispose();
                _addressTextView = null;
            }

            if (_tableNameComboBox != null)
            {
                _tableNameComboBox.Dispose();
                _tableNameComboBox = null;
            }

            if (_firstRowIsColumnHeader != null)
            {
                _firstRowIsColumnHeader.Dispose();
                _firstRowIsColumnHeader = null;
            }

            if (_importFromDataFileCollectionView != null)
            {
                _importFromDataFileCollectionView.Dispose();
                _importFromDataFileCollectionView = null;
            }

            if (_moveToDesiredFormatButton != null)
            {
                _moveToDesiredFormatButton.Dispose();
                _moveToDesiredFormatButton = null;
            }

            if (_autoButton != null)
            {
                _autoButton.Dispose();
                _autoButton = null;
            }

            if (_previousRecordButton != null)
            {
                _previousRecordButton.Dispose();
                _previousRecordButton = null;
            }

            if (_nextRecordButton != null)
            {
                _nextRecordButton.Dispose();
                _nextRecordButton = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_importButton != null)
            {
                _importButton.Dispose();
                _importButton = null;
            }
        }
    }
}
