/*
 * A checkbox list for data mapping. RefreshControls rebuilds the header and reloads a
 * single-column table; the table and its scroll view are created once and then reused. The table's
 * delegate and data source are this control, which reads CheckeableItems. GetColumnNames rebuilds
 * that list on every refresh, either from the current data table's columns or, when
 * CreateListFromSpecialItems is set, from SpecialListItems. Each row is a DataMappingListItem. A
 * click on an item goes to OnListItemSelected subscribers if there are any. Otherwise it adds or
 * removes a column mapping on the label object and then remaps the current row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls.DataMapping
{
    public class DataMappingListControl : NSControl, INSTableViewDelegate, INSTableViewDataSource
    {
        /// <summary>
        /// Layout sizes in points: row width, single-line row height, and the extra height for each
        /// additional text line.
        /// </summary>
        private const float ITEM_WIDTH = 180.0f;
        private const float ITEM_HEIGHT = 35.0f;
        private const float BREAKLINE_HEIGHT = 20.0f;

        private NSTableView _tableView;
        /// <summary>
        /// Used only in special-items mode; GetColumnNames assigns this same list, not a copy, to
        /// CheckeableItems.
        /// </summary>
        public List<CheckeableMappingItem> SpecialListItems;
        private IDataService _dataService;
        public bool CreateListFromSpecialItems { get; set; }
        public string HeaderString { get; set; }
		/// <summary>
		/// Raised with the clicked DataMappingListItem as sender; while it has subscribers, the
		/// control no longer changes mappings on its own.
		/// </summary>
		public event EventHandler OnListItemSelected;

        /// <summary>
        /// Resolved from the service locator on first use and cached afterwards.
        /// </summary>
        protected IDataService DataService
        {
            get
            {
                if (_dataService == null)
                {
                    _dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
                }
                return _dataService;
            }
        }

        protected IDataMappable LabelObject { get; set; }


        public DataMappingListControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public DataMappingListControl(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public DataMappingListControl(ILabelObject labelObj, CGRect frame) : base (frame)
        {
            // Null when the label object is not IDataMappable; column mode then shows an empty
            // list.
            LabelObject = labelObj as IDataMappable;
            Initialize();
        }

        private void Initialize()
        { }

        public void RefreshControls()
        {
            // Drops the previous header and other added views while keeping the table's scroll
            // view, so repeated refreshes do not stack headers.
            foreach (NSView subview in Subviews)
            {
                if (!(subview is NSTableView) && !(subview is NSScrollView))
                {
                    subview.RemoveFromSuperview();
                }
            }

            // The header is one row high at y = Frame.Height - 45 and inset 5 points from the
            // left.
            NSTextField headerLabel = new NSTextField(new CGRect(5, this.Frame.Height - ITEM_HEIGHT-10, ITEM_WIDTH, ITEM_HEIGHT));
            headerLabel.Alignment = NSTextAlignment.Center;
            headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBodyDisable);
            headerLabel.StringValue = String.IsNullOrEmpty(HeaderString) ? DataMappingLoc.Header : HeaderString;
            headerLabel.ToolTip = headerLabel.StringValue;
            headerLabel.LineBreakMode = NSLineBreakMode.TruncatingTail;
            // Headers longer than 21 characters switch to a 10.5-point bold system font before
            // truncation applies.
            if (headerLabel.StringValue.Count() > 21)
                headerLabel.Font = NSFont.SystemFontOfSize(10.5f, NSFontWeight.Bold);
            AddSubview(headerLabel);

            // Must run before ReloadData, because the data source methods read the CheckeableItems
            // list it builds.
            GetColumnNames();
            var visibleRows = 5;
            {
                if (_tableView == null)
                {
                    // Sized for five rows: 180 by 5 × 35 = 175 points.
                    var rect = new CGRect(0, 0, ITEM_WIDTH, visibleRows * ITEM_HEIGHT);
                    _tableView = new NSTableView(rect);

                    var column = new NSTableColumn("Col1");
                    column.Width = ITEM_WIDTH;
                    _tableView.AddColumn(column);
                    // No column header and a clear background, so only the checkbox rows are
                    // visible.
                    _tableView.HeaderView = null;
                    _tableView.BackgroundColor = NSColor.Clear;
                    _tableView.Delegate = this;
                    _tableView.DataSource = this;

                    var scrollView = new NSScrollView(rect);
                    scrollView.DocumentView = _tableView;

                    AddSubview(scrollView);
                }
                _tableView.ReloadData();
            }
            // A vertical scroller is shown for five or more items: four items show none, five show
            // one.
            _tableView.EnclosingScrollView.HasVerticalScroller = CheckeableItems.Count >= visibleRows;
        }



        [Export("numberOfRowsInTableView:")]
        public nint GetRowCount(NSTableView tableView)
        {
            return CheckeableItems.Count;
        }

        [Export("tableView:viewForTableColumn:row:")]
        public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var item = CheckeableItems[(int)row];
            // In column mode the checked state is recomputed from the label's current mappings on
            // every row request, overwriting the stored value.
            if (!CreateListFromSpecialItems && LabelObject != null)
                item.IsSelected = LabelObject.GetMappedColumns().Contains(item.ItemID);
            var frame = new CGRect(0, 0, ITEM_WIDTH, ITEM_HEIGHT);
            DataMappingListItem cell = new DataMappingListItem(item.ItemID, item.ItemTextDisplay, item.IsSelected, frame);
            // A new cell is built for every request, and each one subscribes the shared click
            // handler.
            cell.OnSelect += OnSelectDataMappingItem;
            cell.Identifier = tableColumn.Identifier;
            return cell;
        }

        /*	EVENTS	*/
        [Export("tableView:shouldSelectRow:")]
        public virtual bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            // Row selection is refused; toggling happens only through each item's checkbox.
            return false;
        }

        [Export("tableView:heightOfRow:")]
        public virtual nfloat GetRowHeight(NSTableView tableView, nint row)
        {
            // Height grows with line breaks: a three-line text gives 35 + 20 × 2 = 75 points.
            var lines = CheckeableItems[(int)row].ItemTextDisplay.Split('\n').Count();
            return lines > 1 ? ITEM_HEIGHT + BREAKLINE_HEIGHT * (lines-1) : ITEM_HEIGHT;
        }

        private List<CheckeableMappingItem> CheckeableItems;
        private void GetColumnNames()
        {
            // Starts from a fresh list, which stays empty when neither mode has data.
            CheckeableItems = new List<CheckeableMappingItem>();
            if (!CreateListFromSpecialItems)
            {
                if (LabelObject != null && DataService.CurrentDataTable != null)
                {
                    var mappedColumns = LabelObject.GetMappedColumns();
                    // Columns whose names start with "AddressBook_" are left out of the list.
                    foreach (DataColumn dc in DataService.CurrentDataTable.Columns.Where(w => !w.ColumnName.StartsWith("AddressBook_")))
                    {
                        bool selected = mappedColumns.Contains(dc.ColumnName);
                        CheckeableItems.Add(new CheckeableMappingItem { ItemID = dc.ColumnName, ItemTextDisplay = dc.ColumnName, IsSelected = selected });
                    }
                    // Replaces the column names with the current row's values, then returns.
                    UpdateListWithValues();
                    return;
                }
            }
            else if (SpecialListItems != null)
            {
                CheckeableItems = SpecialListItems;
            }
        }

        /// <summary>
        /// Chenges the column names with the text contained in the values
        /// as per data mappngage
        /// </summary>
        private void UpdateListWithValues()
        {
            // Each ItemID is a column name, used to read that column's value from the current row.
            var row = DataService.CurrentDataTable.Rows[DataService.CurrentRow];
            for (var i = 0; i < CheckeableItems.Count; i++)
            {
                CheckeableItems[i].ItemTextDisplay = row[CheckeableItems[i].ItemID];
                // Empty or null values fall back to the column name, so an empty cell in column
                // "City" shows "City".
                if (string.IsNullOrEmpty(CheckeableItems[i].ItemTextDisplay))
                {
                    CheckeableItems[i].ItemTextDisplay = CheckeableItems[i].ItemID;
                }
            }
        }


        private void OnSelectDataMappingItem(object sender, EventArgs e)
        {
            DataMappingListItem dmLI = sender as DataMappingListItem;
            if (OnListItemSelected != null)
            {
                OnListItemSelected.Invoke(dmLI, EventArgs.Empty);
            }
            else
            if(dmLI!=null)
            {
                // Toggles the mapping: a mapped column is removed, an unmapped one is added, and
                // the label is then remapped against the current row so it shows the new data.
                var mappedColumns = LabelObject.GetMappedColumns();
                if(LabelObject is IAddressObject addressObj)
                {
                    // Each click flips FromClickingMappingItem on address objects.
                    addressObj.FromClickingMappingItem=!addressObj.FromClickingMappingItem;
                }
                if (mappedColumns.Contains(dmLI.ID))
                {
                    LabelObject.RemoveMapping(dmLI.ID);
                    LabelObject.MapData(DataService.CurrentDataTable, DataService.CurrentDataTable.Rows[DataService.CurrentRow]);
                }
                else
                {
                    LabelObject.AddMapping(dmLI.ID);
                    LabelObject.MapData(DataService.CurrentDataTable, DataService.CurrentDataTable.Rows[DataService.CurrentRow]);
                }
            }
        }
    }

    /// <summary>
    /// One checkbox row that keeps its own Selected flag and shows the check with named images;
    /// clicks flip the flag and report this item through OnSelect.
    /// </summary>
    public class DataMappingListItem : MouseViewTrackingArea
    {
        private const float PADDINGX = 3.0f, PADDINGY = 3.0f;
        public string ID { get; set; }
		public string TextToDisplay { get; set; }
        public bool Selected {get; set; }
        NSButton btn;
		public event EventHandler OnSelect;
		

		public DataMappingListItem(string nameID, string nameDisplay, bool selected, CGRect frame)
		: base(frame)
		{
			ID = nameID;
            TextToDisplay = nameDisplay;
            Selected = selected;
			Initialize();
		}

		public DataMappingListItem(CGRect rect) : base(rect)
		{
			Initialize();
		}

		public DataMappingListItem(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public DataMappingListItem(Foundation.NSCoder coder) : base(coder)
		{
			Initialize();
		}

		#region Event Handlers
		private void Initialize()
		{
            int lines = TextToDisplay.Split('\n').Count();
            // Geometry follows the line count: one line gives y = 6, height 40 and width 180 - 50
            // = 130.
            btn = new NSButton(new CGRect(PADDINGX, 3 * (lines + 1), 180 - 50.0f, 20*(lines+1)));
			btn.SetButtonType(NSButtonType.Switch);
			btn.WantsLayer = true;
			btn.Bordered = false;
			btn.ImagePosition = NSCellImagePosition.ImageRight;
			btn.Alignment = NSTextAlignment.Center;
			btn.ControlSize = NSControlSize.Regular;
            btn.State = Selected ? NSCellStateValue.On : NSCellStateValue.Off;
            btn.Title = TextToDisplay;
            btn.LineBreakMode = NSLineBreakMode.TruncatingTail;
            btn.Activated += Btn_Activated;
            // Split always returns at least one element, so this holds for every item and all
            // items use the 10-point regular font.
            if(lines > 0)
                btn.Font = NSFont.SystemFontOfSize(10.0f, NSFontWeight.Regular);
			ApplyCheckBoxImage(btn);
			AddSubview(btn);
		}


		private void Btn_Activated(object sender, EventArgs e)
		{
			// The flag is flipped first so the new image and the OnSelect subscribers both see the
			// new state; the subscriber reads ID to know which entry changed.
			Selected = !Selected;
			ApplyCheckBoxImage((NSButton)sender);
            OnSelect?.Invoke(this, EventArgs.Empty);
		}

		private void ApplyCheckBoxImage(NSButton btn)
		{
            // The image depends only on Selected, not on the button's own state.
            btn.Cell.Image = NSImage.ImageNamed(Selected ? "checkbox_enabled_checked" : "checkbox_enabled_unchecked");
		}
		#endregion

	}
}
